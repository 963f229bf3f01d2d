namespace ILOG.Views.Gantt.Web.UI {
    /// <summary>
    /// The <b>ILOG.Views.Gantt.Web.UI</b> namespace contains
    /// WEB-specific class counterparts of the ILOG.Views.Gantt.Windows.Forms
    /// controls. These classes are derived from the WEB control base class System.Web.UI.Controls.WebControl.
    /// The .NET ASP+ engine uses these
    /// controls to dynamically generate the HTML code that will
    /// appear in the client browser. For the standard Windows
    /// management of controls, these Web-specific counterparts
    /// are wrappers around the Windows controls from
    /// ILOG.Views.Gantt.Windows.Forms. The class constructor instantiates the counterpart Windows control
    /// that will handle the rendering and event processing.
    /// Currently, only a subset of the properties of the
    /// Windows controls is exposed by this Web counterpart.
    ///
    /// <b>Gantt for .NET and Web application design</b>
    /// <p>Gantt Chart is provided as a toolbox for drag-and-drop composition
    /// of Gantt Chart Web applications within Microsoft's Visual Studio development
    /// environment. This toolbox can be found with the tool names,
    /// LoadChart, GanttChart and ReservationChart.
    ///
    /// </summary>
     internal class NamespaceDoc {
    }
}
