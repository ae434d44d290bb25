#pragma warning disable 1591

namespace SpringBeansEditor {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #pragma warning disable 649
        internal SpringBeansEditor.GUIHelpers.LoadXML LoadXMLForm;
        
        #line default
        #line hidden
        
        
        #line 65 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.StackPanel CommandsPanel;
        
        #line default
        #line hidden
        
        
        #line 70 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TreeView treeview;
        
        #line default
        #line hidden
        
        
        #line 79 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid EditorPanel;
        
        #line default
        #line hidden
        
        
        #line 81 "..\..\MainWindow.xaml"
        internal SpringBeansEditor.Editors.BeanEditor BeanEditorForm;
        
        #line default
        #line hidden
        
        
        #line 84 "..\..\MainWindow.xaml"
        internal SpringBeansEditor.Editors.PropertyEditor PropertyEditorForm;
        
        #line default
        #line hidden

        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/SpringBeansEditor;component/mainwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 57 "..\..\MainWindow.xaml"
            ((System.Windows.Data.XmlDataProvider)(target)).DataChanged += new System.EventHandler(this.XmlDataProvider_DataChanged);
            
            #line default
            #line hidden
            return;
            case 2:
            this.LoadXMLForm = ((SpringBeansEditor.GUIHelpers.LoadXML)(target));
            return;
            case 3:
            this.CommandsPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 4:
            this.treeview = ((System.Windows.Controls.TreeView)(target));
            
            #line 70 "..\..\MainWindow.xaml"
            this.treeview.SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.treeview_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 5:
            this.EditorPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 6:
            this.BeanEditorForm = ((SpringBeansEditor.Editors.BeanEditor)(target));
            return;
            case 7:
            this.PropertyEditorForm = ((SpringBeansEditor.Editors.PropertyEditor)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
