<%@ Control Language="C#" AutoEventWireup="true" Inherits="Eshop.components.banner1" %>
<%-- The banner's art is missing: a blank placeholder. --%>
<div class="banner"></div>
