#pragma warning disable 1591

namespace SpringBeansEditor.Editors {
    
    
    /// <summary>
    /// BeanEditor
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class BeanEditor : System.Windows.Controls.UserControl, IEditor, System.Windows.Markup.IComponentConnector {
        
        
        #pragma warning disable 649
        internal System.Windows.Controls.TextBox IDTxt;
        
        #line default
        #line hidden
        
        
        #line 32 "..\..\..\Editors\BeanEditor.xaml"
        internal System.Windows.Controls.TextBox TypeTxt;
        
        #line default
        #line hidden
        
        
        #line 36 "..\..\..\Editors\BeanEditor.xaml"
        internal System.Windows.Controls.TextBox AssemblyTxt;
        
        #line default
        #line hidden
        
        
        #line 43 "..\..\..\Editors\BeanEditor.xaml"
        internal System.Windows.Controls.ListBox TypeCmb;
        
        #line default
        #line hidden
        
        
        #line 48 "..\..\..\Editors\BeanEditor.xaml"
        internal System.Windows.Controls.Button SaveBtn;
        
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
            System.Uri resourceLocater = new System.Uri("/SpringBeansEditor;component/editors/beaneditor.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Editors\BeanEditor.xaml"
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
            this.IDTxt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 2:
            this.TypeTxt = ((System.Windows.Controls.TextBox)(target));
            
            #line 32 "..\..\..\Editors\BeanEditor.xaml"
            this.TypeTxt.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.TypeTxt_TextChanged);
            
            #line default
            #line hidden
            return;
            case 3:
            this.AssemblyTxt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 4:
            this.TypeCmb = ((System.Windows.Controls.ListBox)(target));
            
            #line 43 "..\..\..\Editors\BeanEditor.xaml"
            this.TypeCmb.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.TypeCmb_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 5:
            this.SaveBtn = ((System.Windows.Controls.Button)(target));
            
            #line 48 "..\..\..\Editors\BeanEditor.xaml"
            this.SaveBtn.Click += new System.Windows.RoutedEventHandler(this.SaveBtn_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
