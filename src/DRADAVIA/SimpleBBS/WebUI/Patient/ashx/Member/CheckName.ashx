<%@ WebHandler Language="C#" Class="Hospital.Patient.ashx.Member.CheckName" %>
