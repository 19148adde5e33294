<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ViewPdf.aspx.cs" Inherits="Employee_ViewPdf" %>
