namespace Export2GoogleCalendar.DaldaliaWebCalendar {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfString", Namespace="http://school-calendar.example/", ItemName="string")]
    public class ArrayOfString : System.Collections.Generic.List<string> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfDateTime", Namespace="http://school-calendar.example/", ItemName="dateTime")]
    public class ArrayOfDateTime : System.Collections.Generic.List<System.DateTime> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveCalendar", WrapperNamespace="http://school-calendar.example/", IsWrapped=true)]
    public partial class SaveCalendarRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://school-calendar.example/", Order=0)]
        public ArrayOfString event_names;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://school-calendar.example/", Order=1)]
        public ArrayOfString event_messages;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://school-calendar.example/", Order=2)]
        public ArrayOfDateTime begin_dates;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://school-calendar.example/", Order=3)]
        public ArrayOfDateTime end_dates;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://school-calendar.example/", Order=4)]
        public string comment;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://school-calendar.example/", Order=5)]
        public int key;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveCalendarResponse", WrapperNamespace="http://school-calendar.example/", IsWrapped=true)]
    public partial class SaveCalendarResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://school-calendar.example/", Order=0)]
        public string SaveCalendarResult;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class CalendarSoapClient : System.ServiceModel.ClientBase<CalendarSoap>, CalendarSoap {
        
        public CalendarSoapClient() {
        }
        
        SaveCalendarResponse CalendarSoap.SaveCalendar(SaveCalendarRequest request) {
            return base.Channel.SaveCalendar(request);
        }
        
        public string SaveCalendar(ArrayOfString event_names, ArrayOfString event_messages, ArrayOfDateTime begin_dates, ArrayOfDateTime end_dates, string comment, int key) {
            SaveCalendarRequest inValue = new SaveCalendarRequest();
            inValue.event_names = event_names;
            inValue.event_messages = event_messages;
            inValue.begin_dates = begin_dates;
            inValue.end_dates = end_dates;
            inValue.comment = comment;
            inValue.key = key;
            SaveCalendarResponse retVal = ((CalendarSoap)(this)).SaveCalendar(inValue);
            return retVal.SaveCalendarResult;
        }
    }
}
