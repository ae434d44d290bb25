namespace Export2GoogleCalendar.CalendarServiceReference {
    using Export2GoogleCalendar.DaldaliaWebCalendar;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://school-calendar.example/", ConfigurationName="CalendarServiceReference.CalendarSoap")]
    public interface CalendarSoap {
        
        // CODEGEN: Generating message contract since the wrapper name (SaveCalendarRequest) of message SaveCalendarRequest does not match the default value (SaveCalendar)
        [System.ServiceModel.OperationContractAttribute(Action="http://school-calendar.example/SaveCalendar", ReplyAction="*")]
        SaveCalendarResponse SaveCalendar(SaveCalendarRequest request);
    }
}
