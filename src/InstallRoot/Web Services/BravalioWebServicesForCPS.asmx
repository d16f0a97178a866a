<%@ WebService Language="C#" CodeBehind="~/App_Code/Service.cs" Class="Service" %>
