<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="lopentry.aspx.cs"
    Inherits="Employee_lopentry" Title="Untitled Page" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
$(document).ready(function(){
    setDatePicker();
    $("#btnShow").click(fillStaff);
    $("#txtDate").change(clearStaff);
});
function fillStaff()
{
    var _selindex=$("#" + '<%= ddlDept.ClientID %>').attr("selectedIndex");
    var _date=$("#txtDate").val();
    if(_date=="")
    {
        var _month=$("#ddlMonth").val();
        var _year=$("#" + '<%= ddlYear.ClientID %>').val();
        if(_month==0 || _year==0)
        {
            $("#sp").attr("innerHTML","Select Date From Month & Year Or Pick LOP Date ?");
            return false;
        }
        else
        {
            _date=_month+"/"+_year;
        }
    }
	if(_selindex == 0)
	{
		$("#sp").attr("innerHTML","Select Department ?");
		return false;
	}
	var deptId = $("#" + '<%= ddlDept.ClientID %>').val();
				
	$("#txtLOPMonth").val(_date);
    var args = [ deptId,_date];
    Ajax.Methods.FillStaff(args, {
        onSuccess: function(response){
            var respStr = response.value;
            document.getElementById('divStaff').innerHTML=respStr;
        }
   	});
}
function clearStaff()
{
    $("#divStaff").attr("innerHTML","");
}
function onRowCBClick(ctl,rowIndex)
{
    var ctlTextbox="#txt_" + rowIndex;
    ctl.name=$("#txtDate").val();
    if(ctl.checked==false)
    {
        $(ctlTextbox).attr("disabled","disabled");	
    }
    else
    {
        $(ctlTextbox).removeAttr("disabled");	
    }
}
function onHeadCBClick()
{
   var _isChecked=document.getElementById('chkHead').checked;
   for(var i=1;i<$("#tblStaff tr").length;i++)
   {
   	var _rowCB="#chk_" + i;
    if($(_rowCB).length > 0)
    {
        var ctlTextbox="#txt_" + i;
        $(_rowCB).attr('checked',_isChecked);
        $(_rowCB)[0].name=$("#txtDate").val();
        if(_isChecked)
        {
            $(ctlTextbox).removeAttr("disabled");
        }
        else
        {
            $(ctlTextbox).attr("disabled","disabled");
        }
    }
   }
}
function onSaveClick()
{
    var _lopdate=$("#txtLOPMonth").val();
    if(_lopdate=="")
    {
        $("#sp").attr("innerHTML","Select Date From Month & Year Or Pick LOP Date ?");
        return false;
    }
    
    var _len=$(":checkbox:checked").length;
    if(_len==0)
    {
        $("#sp").attr("innerHTML","Select atleast one staff To save details ?");
        return false;
    }
    var arr=new Array(_len);
    var arrNoOfDays=new Array(_len);
    var count=0;
    $(":checkbox:checked").each(
        function(){
            if($(this).val() != '' && $(this).val() != "on")
	        {
                arr[count]=$(this).val();
                arrNoOfDays[count]=$("#txt_"+$(this).attr("id").split("_")[1]).val();
                if(arrNoOfDays[count]=="" || (arrNoOfDays[count]!= "0.5" && arrNoOfDays[count]!= "1"))
                {
                    arrNoOfDays[count]="1";
                    $("#txt_"+$(this).attr("id").split("_")[1]).val("1");
                }
                count++;
	        }
	    });
	var deptId = $("#" + '<%= ddlDept.ClientID %>').val();				
    var args = [ deptId,_lopdate,arr,arrNoOfDays];
    Ajax.Methods.SaveLOP(args, {
        onSuccess: function(response){
            var respStr = response.value;
            var _results=respStr.split('~');
            if(_results[0]=="Deleted" || _results[0]=="Saved" || _results[0]=="Updated")
            {
                fillStaff();
            }
            else
            {
                $("#sp").attr("innerHTML",_results[0]);
            }
        },
        onError:function(response){
            $("#sp").attr("innerHTML","Error while executing query.For more information contact admin.");
	    }
   	});
}
</script>
 <br />
    <table width="40%">
        <tr>
            <td class="style25" align="center">
                Loss Of Pay Entry</td>
            <td align="right" rowspan="10" width="1%">
                </td>
        </tr>
        <tr>
            <td align="center">
                <table cellpadding="2" cellspacing="0" width="100%" border="0">
                    <tr>
                        <td align="right">Pick LOP Date:</td>
                        <td align="left" nowrap="nowrap">
                            <input type="text" name="LOPDate" id="txtDate" class="textbox_date" readonly="readonly" />
                            <img alt="Pick LOP Date" id="imgDate" src="../Images/calendar.jpg" style="cursor:pointer"/>
                        </td>
                    </tr>
                    <tr>
                        <td class="style28" style="width: 150px">
                            (Or) Select LOP Month</td>
                        <td align="left" nowrap>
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

                            <asp:DropDownList ID="ddlYear" runat="server">
                            </asp:DropDownList>
</td>
</tr>
<tr>
<td align="right" >Department:</td>
<td align="left" nowrap="nowrap"><asp:DropDownList ID="ddlDept" runat="server">
                            </asp:DropDownList>
                            &nbsp; <input type="button" name="name" class="buttonStyle" value="Show" id="btnShow" />
                            <span class="style24" id="sp"></span>
                        </td>
                    </tr>
                    <tr>
                        <td align="center" colspan="2">
                            &nbsp;</td>
                    </tr>
                </table>
            </td>
        </tr>
        <tr>
            <td style="background-color: White" class="style13" align="center">
                <div id="divStaff"></div>
                <div style="display:none">
                <input type="hidden" id="txtLOPMonth" />
                </div>
            </td>
        </tr>
    </table>
</asp:Content>
