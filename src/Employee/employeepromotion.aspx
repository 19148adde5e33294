<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="employeepromotion.aspx.cs" Inherits="Employee_employeepromotion" EnableSessionState="true" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script language="javascript" type="text/javascript">
    var _ddldept, _ddldesig;
    var _currentempid;
    $(document).ready(function() {
        GetPermissions();
        _ddldept = $("#<%=ddldept.ClientID %>");
        _ddldesig = $("#<%=ddldesignation.ClientID %>");
    });

    var victory = new BrowserDetect();
    pageLoad = function()
    { 
     postpagecode(); 
    } ;
    
    
    function postpagecode()
    {
                
    }
    
   function fillEmployees()
   {
        //clear the content divs
        $("#divemployees , #divprocess").html("");
        
        var deptid = _ddldept.find(":selected").val();
        var desigid = _ddldesig.find(":selected").val();
        
        if(deptid>0 || desigid>0)
        {
            show_progress("divprocess");
            Employee_employeepromotion.FillEmployeesForPromotion(deptid, desigid,OnSuccessFillEmployees_Call,onFailCall_Call);
                   
        }
   }
   function OnSuccessFillEmployees_Call(response)
   {
        var result = response.value;
        if(document.getElementById("divemployees"))
        {
            $("#divemployees").html(result);
            $(".datePicker").datepicker({ dateFormat: "dd-M-yy" });
            hide_progress("divprocess");
        }
        else
        {
            setTimeout(function() { OnSuccessFillEmployees_Call(response); }, 200);
        }
      
   }
   
   function onEmployeePromotionClick()
   {
        //check atleast one employee is selected
        var arrempid= new Array();
        var prevdesignation;
        _ddldept.add(_ddldesig).each(function(index,item){
            if(item.options.selectedIndex==0)
            {
                item.style.border="red 1px solid";
            }
            else
            {
                item.style.border="";
            }
        });
        if(_ddldept.find(":selected").val()=="0" || _ddldesig.find(":selected").val()=="0")
        {
            alert("Select both department and designation");
            return false;
        }
        else
        {
            $("[id$=tblemployees] tbody tr").each(function(index,item){
            
                if(index>0)
                {
                    var checkbox=item.cells[1].childNodes[0];
                    if(checkbox.checked==true)
                    {
                        arrempid.push(checkbox.value);
                    }
                }
            
                });
            
                if(arrempid.length==0)
                {
                    alert("select atleast one employee for promotion");
                    return false;
                }
                if(confirm("Are you sure?,you want to promote these employees"))
                {
                    //get promotion data
                    var arrpromoteto = new Array();
                    var arrpromotedesigname = new Array();
                    var arrwef = new Array();
                    var chkerflag=true;
                    $("[id$=tblemployees] tbody tr").each(function(index,item){
                        if(index>0)
                        {
                            var checkbox=item.cells[1].childNodes[0];
                            if(checkbox.checked==true)
                            {
                                var ddlpromoteto = item.cells[6].childNodes[0];
                                var txtwef = item.cells[7].childNodes[0];
                                if(ddlpromoteto.options.selectedIndex==0 || txtwef.value=="")
                                {
                                    chkerflag=false;
                                    if(ddlpromoteto.options.selectedIndex==0)
                                    {
                                        ddlpromoteto.style.border="red 1px solid";
                                    }
                                    else
                                    {
                                        ddlpromoteto.style.border="";
                                    }
                                    if(txtwef.value=="")
                                    {
                                        txtwef.style.border="red 1px solid";
                                    }
                                    else
                                    {
                                        txtwef.style.border="";
                                    }
                                    
                                
                                }
                                else
                                {
                                    arrpromoteto.push(ddlpromoteto.options[ddlpromoteto.options.selectedIndex].value);
                                    arrpromotedesigname.push(ddlpromoteto.options[ddlpromoteto.options.selectedIndex].text);
                                    arrwef.push(txtwef.value);
                                }
                            }
                        }
                    });
                    if(arrpromoteto.length>0 && chkerflag)
                    {
                        victory.get_form_data();
                        show_progress("divprocess");
                        Employee_employeepromotion.EmployeesPromotion(arrempid,arrpromoteto,arrpromotedesigname,arrwef,_ddldesig.find(":selected").text(),OnSuccessEmployeePromotionCall,onFailCall_Call);
                    }
                    else
                    {
                        alert("2.select promote to designation and wef date for atleast one employee");
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                
                
        }
   }
   
   function OnSuccessEmployeePromotionCall(response)
   {
        var result = response.value;
        if(result=="SE")
        {
            alert("session expired,please login and make this");
            window.navigate("../login.htm");
        }
        if(result=="ok")
        {
            alert("employee(s) promoted successfully");
            victory.reset_form();
            hide_progress("divprocess");
            
           var lastcallbackcontrolid= victory.record_data("OnSuccessEmployeePromotionCall");
            $("#tableDate").click();
            victory.record_data("fillEmployees");
        }
        else
        {
            alert(result);
        }
        
   }
   
   function onViewPreviousDetailsClick(empid)
   {
        _currentempid = empid;
        
        Employee_employeepromotion.FillPromotionDetails(empid,aduserallowdelete,onSuccessFillPreviousDetailsCall,onFailCall_Call);
   }
   
   function onSuccessFillPreviousDetailsCall(response)
   {
        var result = response.value;
        if(document.getElementById("divdetails"))
        {
            if (result != "") {
                    
                $("#divdetails").empty();
                $("#divdetails").html(result);
                
                if (document.getElementById("tbldetails")) {
                $("#divdetails").dialog({ title: 'Promotion Details', height: 300, width: 740, resizable: false, draggable: false, buttons: { "OK": function() { $(this).dialog("close"); } }, modal: true, close: function(event, ui) { $("#divdetails").empty(); } });
            }
            else {
                $("#divdetails").dialog({ title: 'Promotion Details', height: 'auto', width: 320, resizable: false, draggable: false, buttons: { "OK": function() { $(this).dialog("close"); } }, modal: true, close: function(event, ui) { $("#divdetails").empty(); } });
            }
         }
        }
        else
        {
            setTimeout(function() { onSuccessFillPreviousDetailsCall(response); }, 200);
        }
   }
   
   function onPromotionDeleteClick(serialno)
   {
    if(confirm('Are you sure you want to delete the promotion?.'))
    {
        show_progress("divdetails");
        Employee_employeepromotion.DeletePromotionDetails(serialno,onPromotionDeleteCallBack,onFailCall_Call);
    }
    
   }
   
   function onPromotionDeleteCallBack(response)
   {
       var result = response.value;
       if (result == "SE") {
           alert("session expired,please login again to view");
           window.location.href = "../login.aspx";


       }
       if (result == "ok")
       {
            Employee_employeepromotion.FillPromotionDetails(_currentempid,aduserallowdelete,onSuccessFillPreviousDetailsCall,onFailCall_Call);
       }
       else
       {
            alert(result);
            hide_progress("divdetails");
       }
   }
</script>

<table width="100%" cellpadding="2" cellspacing="0">
<tr>
    <td align="right">Department</td><td align="left"><asp:DropDownList ID="ddldept" runat="server"></asp:DropDownList></td>
</tr>
<tr>
    <td align="right">Designation</td>
    <td align="left"><asp:DropDownList ID="ddldesignation" runat="server"></asp:DropDownList></td>
</tr>
<tr><td colspan="2" align="center">&nbsp;</td></tr>
<tr><td colspan="2" align="center"><div id="divemployees"></div></td></tr>
</table>
<div id="divprocess"></div>
<div id="divdetails"></div>
</asp:Content>
