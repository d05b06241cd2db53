<%@ WebHandler Language="C#" Class="Hospital.Patient.ashx.register" %>
