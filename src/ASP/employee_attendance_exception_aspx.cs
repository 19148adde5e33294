/*
 * Builds the attendance exception page's content for the CapPlaceHolder region of the CAPMaster
 * master page. FrameworkInitialize points the page at the string resource the constructor loaded,
 * then __BuildControlTree sets the master page and registers __BuildControlContent1 as the content
 * template. When that template runs, it creates an error label, a department list, a date input
 * and hour, minute and AM/PM lists. It adds them to the placeholder container in that order and
 * hands rendering to __RenderContent1. That renderer writes inline script and resource text around
 * the six children and fetches each child by its index.
 */
namespace ASP {
    
    
    /// <summary>
    /// employee_attendance_exception_aspx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class employee_attendance_exception_aspx : global::Employee_attendance_exception {
        
        /// <summary>
        /// __BuildControllblError builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.Label __BuildControllblError() {
            global::System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.Label();
            // The field is assigned before any property is set, so members elsewhere in the class
            // that use lblError see this same instance. Each builder below follows the same
            // pattern for its own field.
            this.lblError = @__ctrl;
            // Setting TemplateControl records this page as the template that contains the label,
            // which the framework uses when resolving paths relative to the page.
            @__ctrl.TemplateControl = this;
            // The style sheet theme skin is applied first, so the ID and CssClass set afterwards
            // win over any value the skin supplies.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "lblError";
            // No Text is set here, so the label renders with no text unless other code fills it.
            @__ctrl.CssClass = "style24";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlddlDepartment builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlddlDepartment() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            // Nothing in this builder adds items, so the list stays empty unless other code fills
            // Items.
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            // The page script looks this list up as _ctldept through its ClientID.
            this.ddlDepartment = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // The script in __RenderContent1 finds this list through its ClientID, not through
            // this server ID, because the containers around the placeholder add a prefix to the
            // client name.
            @__ctrl.ID = "ddlDepartment";
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControltxtDate builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.HtmlControls.HtmlInputText __BuildControltxtDate() {
            global::System.Web.UI.HtmlControls.HtmlInputText @__ctrl;
            // This is an HTML input control rather than a skinnable web control, so there is no
            // ApplyStyleSheetSkin call. Its type and inline width of 25% are set as raw attributes
            // through IAttributeAccessor.
            @__ctrl = new global::System.Web.UI.HtmlControls.HtmlInputText();
            // The page script reaches this input as _ctldate, and the calendar link written after
            // it uses the same ClientID.
            this.txtDate = @__ctrl;
            @__ctrl.TemplateControl = this;
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("type", "text");
            @__ctrl.ID = "txtDate";
            @__ctrl.Name = "txtDate";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("style", "width: 25%");
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control3 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control3() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            // Value and Text hold the same two-digit string, so the posted value is exactly what
            // the user saw: picking "01" posts "01". Every hour, minute and AM/PM item below
            // follows this rule.
            __ctrl.Value = "01";
            __ctrl.Text = "01";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control4 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control4() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "02";
            __ctrl.Text = "02";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control5 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control5() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "03";
            __ctrl.Text = "03";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control6 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control6() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "04";
            __ctrl.Text = "04";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control7 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control7() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "05";
            __ctrl.Text = "05";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control8 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control8() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "06";
            __ctrl.Text = "06";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control9 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control9() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "07";
            __ctrl.Text = "07";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control10 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control10() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "08";
            __ctrl.Text = "08";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control11 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control11() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "09";
            __ctrl.Text = "09";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control12 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control12() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "10";
            __ctrl.Text = "10";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control13 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control13() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "11";
            __ctrl.Text = "11";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control14 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control14() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            // "12" is the last hour entry. The hour list holds 01 to 12 with no 00, alongside the
            // separate AM/PM list.
            __ctrl.Value = "12";
            __ctrl.Text = "12";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control2 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control2(global::System.Web.UI.WebControls.ListItemCollection __ctrl) {
            // Adds the twelve hour items in order, so index i holds hour i + 1; for example, index
            // 6 is "07". With no item marked as selected, the list shows and posts the first item,
            // "01", until the user picks another.
            global::System.Web.UI.WebControls.ListItem @__ctrl1;
            @__ctrl1 = this.__BuildControl__control3();
            __ctrl.Add(@__ctrl1);
            global::System.Web.UI.WebControls.ListItem @__ctrl2;
            @__ctrl2 = this.__BuildControl__control4();
            __ctrl.Add(@__ctrl2);
            global::System.Web.UI.WebControls.ListItem @__ctrl3;
            @__ctrl3 = this.__BuildControl__control5();
            __ctrl.Add(@__ctrl3);
            global::System.Web.UI.WebControls.ListItem @__ctrl4;
            @__ctrl4 = this.__BuildControl__control6();
            __ctrl.Add(@__ctrl4);
            global::System.Web.UI.WebControls.ListItem @__ctrl5;
            @__ctrl5 = this.__BuildControl__control7();
            __ctrl.Add(@__ctrl5);
            global::System.Web.UI.WebControls.ListItem @__ctrl6;
            @__ctrl6 = this.__BuildControl__control8();
            __ctrl.Add(@__ctrl6);
            global::System.Web.UI.WebControls.ListItem @__ctrl7;
            @__ctrl7 = this.__BuildControl__control9();
            __ctrl.Add(@__ctrl7);
            global::System.Web.UI.WebControls.ListItem @__ctrl8;
            @__ctrl8 = this.__BuildControl__control10();
            __ctrl.Add(@__ctrl8);
            global::System.Web.UI.WebControls.ListItem @__ctrl9;
            @__ctrl9 = this.__BuildControl__control11();
            __ctrl.Add(@__ctrl9);
            global::System.Web.UI.WebControls.ListItem @__ctrl10;
            @__ctrl10 = this.__BuildControl__control12();
            __ctrl.Add(@__ctrl10);
            global::System.Web.UI.WebControls.ListItem @__ctrl11;
            @__ctrl11 = this.__BuildControl__control13();
            __ctrl.Add(@__ctrl11);
            global::System.Web.UI.WebControls.ListItem @__ctrl12;
            @__ctrl12 = this.__BuildControl__control14();
            __ctrl.Add(@__ctrl12);
        }
        
        /// <summary>
        /// __BuildControlddlHour builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlddlHour() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            // The page script reaches this list as _ctlhh.
            this.ddlHour = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ddlHour";
            // The items are added while the control is built, so all twelve hours exist on every
            // request, postbacks included, before any selection is restored.
            this.__BuildControl__control2(@__ctrl.Items);
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control16 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control16() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            // Minute entries run from "00" to "55" in steps of 5, twelve in all.
            __ctrl.Value = "00";
            __ctrl.Text = "00";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control17 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control17() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "05";
            __ctrl.Text = "05";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control18 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control18() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "10";
            __ctrl.Text = "10";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control19 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control19() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "15";
            __ctrl.Text = "15";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control20 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control20() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "20";
            __ctrl.Text = "20";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control21 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control21() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "25";
            __ctrl.Text = "25";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control22 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control22() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "30";
            __ctrl.Text = "30";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control23 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control23() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "35";
            __ctrl.Text = "35";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control24 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control24() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "40";
            __ctrl.Text = "40";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control25 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control25() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "45";
            __ctrl.Text = "45";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control26 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control26() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "50";
            __ctrl.Text = "50";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control27 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control27() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            // "55" is the last minute entry, so a time such as 10:57 has no exact option; the
            // nearest choices are 10:55 and 11:00.
            __ctrl.Value = "55";
            __ctrl.Text = "55";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control15 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control15(global::System.Web.UI.WebControls.ListItemCollection __ctrl) {
            // Adds the minute items in ascending order, so index i holds minute 5 × i: index 3 is
            // "15" and index 11 is "55". The first item, "00", is what the list shows before a
            // choice is made.
            global::System.Web.UI.WebControls.ListItem @__ctrl1;
            @__ctrl1 = this.__BuildControl__control16();
            __ctrl.Add(@__ctrl1);
            global::System.Web.UI.WebControls.ListItem @__ctrl2;
            @__ctrl2 = this.__BuildControl__control17();
            __ctrl.Add(@__ctrl2);
            global::System.Web.UI.WebControls.ListItem @__ctrl3;
            @__ctrl3 = this.__BuildControl__control18();
            __ctrl.Add(@__ctrl3);
            global::System.Web.UI.WebControls.ListItem @__ctrl4;
            @__ctrl4 = this.__BuildControl__control19();
            __ctrl.Add(@__ctrl4);
            global::System.Web.UI.WebControls.ListItem @__ctrl5;
            @__ctrl5 = this.__BuildControl__control20();
            __ctrl.Add(@__ctrl5);
            global::System.Web.UI.WebControls.ListItem @__ctrl6;
            @__ctrl6 = this.__BuildControl__control21();
            __ctrl.Add(@__ctrl6);
            global::System.Web.UI.WebControls.ListItem @__ctrl7;
            @__ctrl7 = this.__BuildControl__control22();
            __ctrl.Add(@__ctrl7);
            global::System.Web.UI.WebControls.ListItem @__ctrl8;
            @__ctrl8 = this.__BuildControl__control23();
            __ctrl.Add(@__ctrl8);
            global::System.Web.UI.WebControls.ListItem @__ctrl9;
            @__ctrl9 = this.__BuildControl__control24();
            __ctrl.Add(@__ctrl9);
            global::System.Web.UI.WebControls.ListItem @__ctrl10;
            @__ctrl10 = this.__BuildControl__control25();
            __ctrl.Add(@__ctrl10);
            global::System.Web.UI.WebControls.ListItem @__ctrl11;
            @__ctrl11 = this.__BuildControl__control26();
            __ctrl.Add(@__ctrl11);
            global::System.Web.UI.WebControls.ListItem @__ctrl12;
            @__ctrl12 = this.__BuildControl__control27();
            __ctrl.Add(@__ctrl12);
        }
        
        /// <summary>
        /// __BuildControlddlMinute builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlddlMinute() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            // The page script reaches this list as _ctlmin.
            this.ddlMinute = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ddlMinute";
            // As with the hour list, filling Items inside the builder means the minute choices are
            // recreated with the control on each request.
            this.__BuildControl__control15(@__ctrl.Items);
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control29 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control29() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "AM";
            __ctrl.Text = "AM";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control30 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.ListItem __BuildControl__control30() {
            global::System.Web.UI.WebControls.ListItem __ctrl;
            __ctrl = new global::System.Web.UI.WebControls.ListItem();
            __ctrl.Value = "PM";
            __ctrl.Text = "PM";
            return __ctrl;
        }
        
        /// <summary>
        /// __BuildControl__control28 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control28(global::System.Web.UI.WebControls.ListItemCollection __ctrl) {
            // AM is added before PM, so a list with no selection shows and posts AM.
            global::System.Web.UI.WebControls.ListItem @__ctrl1;
            @__ctrl1 = this.__BuildControl__control29();
            __ctrl.Add(@__ctrl1);
            global::System.Web.UI.WebControls.ListItem @__ctrl2;
            @__ctrl2 = this.__BuildControl__control30();
            __ctrl.Add(@__ctrl2);
        }
        
        /// <summary>
        /// __BuildControlddlAm builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlddlAm() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            // The page script reaches this two-entry list as _ctlam.
            this.ddlAm = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ddlAm";
            this.__BuildControl__control28(@__ctrl.Items);
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlContent1 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.WebControls.Label @__ctrl1;
            @__ctrl1 = this.__BuildControllblError();
            // Children are added through IParserAccessor, the same route that parsed markup takes,
            // so each one lands in the container's Controls collection in call order. The order is
            // lblError at 0, ddlDepartment at 1, txtDate at 2, ddlHour at 3, ddlMinute at 4 and
            // ddlAm at 5. __RenderContent1 relies on exactly these indexes, so any change to the
            // calls here must be matched there.
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.__BuildControlddlDepartment();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.HtmlControls.HtmlInputText @__ctrl3;
            @__ctrl3 = this.__BuildControltxtDate();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.WebControls.DropDownList @__ctrl4;
            @__ctrl4 = this.__BuildControlddlHour();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.WebControls.DropDownList @__ctrl5;
            @__ctrl5 = this.__BuildControlddlMinute();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.WebControls.DropDownList @__ctrl6;
            @__ctrl6 = this.__BuildControlddlAm();
            @__parser.AddParsedSubObject(@__ctrl6);
            // The render delegate replaces the container's default rendering of its children. Only
            // what __RenderContent1 writes appears, so a child that it does not render explicitly
            // is built but never shown.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__RenderContent1));
        }
        
        /// <summary>
        /// __RenderContent1 method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        private void __RenderContent1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            // Opens an inline script that declares element variables and an _onBodyLoad function.
            // That function calls GetPermissions and then looks up each input by id. Each id is
            // the control's ClientID, read at render time, because client ids inside the
            // placeholder carry prefixes that the server IDs lack.
            __w.Write("\r\n\r\n<script language=\"javascript\" type=\"text/javascript\">\r\nvar _ctldept,_ctldate,_ctlhh,_ctlmin,_ctlam,_ctlemployee;\r\nfunction _onBodyLoad()\r\n{\r\n    GetPermissions();\r\n    _ctldept=document.getElementById('");
            __w.Write(this.ddlDepartment.ClientID);
            __w.Write("\');\r\n    _ctldate=document.getElementById(\'"); __w.Write(this.txtDate.ClientID);
            __w.Write("\');\r\n    _ctlhh=document.getElementById(\'"); __w.Write(this.ddlHour.ClientID);
            __w.Write("\');\r\n    _ctlmin=document.getElementById(\'"); __w.Write(this.ddlMinute.ClientID);
            __w.Write("\');\r\n    _ctlam=document.getElementById(\'"); __w.Write(this.ddlAm.ClientID);
            // Writes 2026 bytes of the string resource, starting at offset 122777. The slices in
            // this method follow one another in the resource: 122777 + 2026 = 124803 is where the
            // next slice begins.
            this.WriteUTF8ResourceString(__w, 122777, 2026, true);
            // Controls[0], the error label, is rendered at this point.
            parameterContainer.Controls[0].RenderControl(__w);
            this.WriteUTF8ResourceString(__w, 124803, 259, true);
            // Controls[1] is the department list. The slice that follows starts at 124803 + 259 =
            // 125062.
            parameterContainer.Controls[1].RenderControl(__w);
            this.WriteUTF8ResourceString(__w, 125062, 647, true);
            // Controls[2] is the date input. The link after it calls Pop.PopCalendar with the
            // input's ClientID only when a Pop object exists, and its onclick returns false so the
            // link does not navigate.
            parameterContainer.Controls[2].RenderControl(__w);
            __w.Write("\r\n                        <a href=\"javascript:void(0)\" onclick=\"if(self.Pop)Pop.PopCalendar(");
            __w.Write(this.txtDate.ClientID);
            __w.Write(",true);return false;\">\r\n                        <img name=\"popcal\" align=\"absMiddle\" src=\"../DateTime/calbtn.gif\" width=\"20\" height=\"20\" border=\"0\" alt=\"\" id=\"IMG1\" language=\"javascript\" /></a>&nbsp;\r\n                        ");
            // Controls[3], [4] and [5] are the hour, minute and AM/PM lists, written side by side
            // with a non-breaking space after each.
            parameterContainer.Controls[3].RenderControl(__w);
            __w.Write("&nbsp;\r\n                        ");
            parameterContainer.Controls[4].RenderControl(__w);
            __w.Write("&nbsp;\r\n                        ");
            parameterContainer.Controls[5].RenderControl(__w);
            // The last slice, 707 bytes from 125062 + 647 = 125709, closes the content markup.
            this.WriteUTF8ResourceString(__w, 125709, 707, true);
        }
        
        /// <summary>
        /// BuildControlTree method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(employee_attendance_exception_aspx @__ctrl) {
            // The master page is set inside FrameworkInitialize, which runs before PreInit.
            // Setting MasterPageFile after PreInit raises an exception.
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Attendance Exception";
            // InitializeCulture runs before the content is registered, so an override can set
            // Culture and UICulture first.
            this.InitializeCulture();
            // The key CapPlaceHolder has to match a ContentPlaceHolder ID in CAPMaster.master.
            // Only a delegate is stored here; __BuildControlContent1 runs later, when the master
            // page instantiates the template into that placeholder.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // The page adds only a whitespace literal to itself; every visible control arrives
            // through the content template above.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        /// <summary>
        /// FrameworkInitialize method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The resource pointer has to be in place before the tree is built, because
            // WriteUTF8ResourceString reads slices from it by offset. It is the static value that
            // the first constructed instance loaded.
            this.SetStringResourcePointer(@__stringResource, 0);
            this.__BuildControlTree(this);
            // Registers the four files listed in the constructor as dependencies of this page.
            this.AddWrappedFileDependencies(@__fileDependencies);
            // Enables request validation, so later reads of Form, QueryString or Cookies throw
            // HttpRequestValidationException when a value looks like markup or script.
            base.Request.ValidateInput();
        }
        
        /// <summary>
        /// GetTypeHashCode method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            // Returns a fixed number for this page type, which the framework uses when handling
            // view state, so the value must stay the same from one request to the next.
            return 27869928;
        }
        
        /// <summary>
        /// ProcessRequest method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            // Hands the request to the base Page processing unchanged.
            base.ProcessRequest(context);
        }
    }
}
