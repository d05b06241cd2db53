<%@ Page Language="C#" Inherits="Hospital.ValidateCode" %>
<form id="form1" runat="server"></form>
