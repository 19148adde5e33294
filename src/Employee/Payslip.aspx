<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="Payslip.aspx.cs" Inherits="Payslip" Title="Pay Slip" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script language="javascript" type="text/javascript">
function _hideFirstRow()
{
    var ctlYear=document.getElementById('<%= ddlYear.ClientID %>');
    var ctldesig=document.getElementById('<%= ddlDesignation.ClientID %>');
    if(ctlYear.selectedIndex==0)
    {
        $("#_msg").attr("innerHTML","Select Year ?");
        return false;
    }
    else if(ctldesig.selectedIndex==0)
    {
        $("#_msg").attr("innerHTML","Select Designation ?");
        return false;
    }
    $("#_msg").attr("innerHTML","");
    
    var ctlMonth = document.getElementById('ddlMonth');
    var _desigId = ctldesig.value;
    var _head = ctlMonth.options[ctlMonth.selectedIndex].text + " " + ctlYear.value;
    var _month = ctlMonth.value;
    var _year = ctlYear.value;
    var _monthNYear = _month+"/"+_year;
    
    
    var args = [ _desigId,_monthNYear,_head,ctldesig.options[ctldesig.selectedIndex].text];
    Ajax.Methods.GeneratePayslip(args,
    {
	    onSuccess: function(response)
		{
			var respStr = response.value;
			$("#divPayslip").attr("innerHTML",respStr);			
			$("#tblStaffwise").attr("visibility","hidden");
			$("#tblStaffwise").attr("display","none");
			window.print();
		},
		onError: function(ex)
	    {
			$("#divPayslip").attr("innerHTML","Error while executing query !!!");
		}
	});
}
function PayslipOnLoad()
{
    $("#divPayslip").attr("innerHTML","");
}
function _clearPayslip()
{
    $("#divPayslip").attr("innerHTML","");
    $("#_msg").attr("innerHTML","");
}
</script>
<br />
    <table id="tblStaffwise" width="40%">
        <tr>
            <td style="background-color: White; padding: 10px" class="style13" align="center">
                <table cellpadding="2" cellspacing="0" width="100%">
                    <tr>
                        <td align="center" colspan="4">
                            <b>
                                <span style="color:#7f9db9">Pay Slip</span></b><br />
                                <span class="style2" id="_msg"></span>
                        </td>
                    </tr>
                    </table>
                     <table width="100%" class="formStyle">
                        <tr>
                            <td style="width: 10%">
                                Month</td>
                            <td>
                                <select id="ddlMonth" class="dropdownStyle">
                                    <option value="00">Month</option>
                                    <option value="01">January</option>
                                    <option value="02">February</option>
                                    <option value="03">March</option>
                                    <option value="04">April</option>
                                    <option value="05">May</option>
                                    <option value="06">June</option>
                                    <option value="07">July</option>
                                    <option value="08">August</option>
                                    <option value="09">September</option>
                                    <option value="10">October</option>
                                    <option value="11">November</option>
                                    <option value="12">December</option>
                                </select>
                                <asp:DropDownList ID="ddlYear" runat="server" Width="45%">
                                </asp:DropDownList>
                            </td>
                            <td style="width: 10%">
                                Designation</td>
                            <td>
                                <asp:DropDownList ID="ddlDesignation" runat="server" Width="75%"></asp:DropDownList>
                            </td>
                        </tr>
                    </table>
                <br />
                <input type="button" name="name" class="buttonStyle" value="Show" onclick="_hideFirstRow()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="_clearPayslip()"/>
                <br />
                <br />
                <div id="divPayslip">
                </div>
            </td>
        </tr>
    </table>
</asp:Content>
