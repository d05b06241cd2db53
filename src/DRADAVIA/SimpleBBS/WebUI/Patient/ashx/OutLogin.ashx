<%@ WebHandler Language="C#" Class="Hospital.Patient.ashx.OutLogin" %>
