<%@ Page Language="C#" AutoEventWireup="true" CodeFile="MemberDetail.aspx.cs" Inherits="Members_MemberDetail" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Members</title>
    <script type="text/javascript">
        // MemberProfile, MemberPointDetail, MergePoint, MemberEdit and MemberAdd are pages of the larger program.
        function ChangStatusMember(id, name) { if (confirm('Change the status of ' + name + '?')) location = 'MemberDetail.aspx?EditStatus=' + id; }
        function DeleteProfile(id, name) { if (confirm('Delete ' + name + '?')) location = 'MemberDetail.aspx?DeleteID=' + id; }
        function ShowProfile(id) { location = 'MemberProfile.aspx?MemberID=' + id; }
        function ShowDetail(id, groupId) { location = 'MemberPointDetail.aspx?MemberID=' + id + '&MemberGroupID=' + groupId; }
        function MergePoint(id, code) { location = 'MergePoint.aspx?MemberID=' + id + '&MemberCode=' + code; }
        function EditProfile(id) { location = 'MemberEdit.aspx?MemberID=' + id; }
        <%= script %>
    </script>
</head>
<body>
<form id="form1" runat="server">
    <h2><asp:Label ID="Label1" runat="server" /></h2>
    <a href="MemberAdd.aspx"><asp:Label ID="Label2" runat="server" /></a>
    <table>
        <tr><td><asp:Label ID="Label3" runat="server" /></td><td><asp:TextBox ID="txtMemberCode" runat="server" /></td>
            <td><asp:Label ID="Label4" runat="server" /></td><td><asp:DropDownList ID="DdlMemberGroup" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label5" runat="server" /></td><td><asp:TextBox ID="txtMemberName" runat="server" /></td>
            <td><asp:Label ID="Label6" runat="server" /></td><td><asp:TextBox ID="txtMemberLastName" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label7" runat="server" /></td><td><asp:TextBox ID="txtMemberTel" runat="server" /></td>
            <td><asp:Label ID="Label8" runat="server" /></td><td><asp:DropDownList ID="DdlOrderby" runat="server" /></td></tr>
    </table>
    <asp:Button ID="bntSearch" runat="server" OnClick="bntSearch_Click" />
    <asp:CheckBoxList ID="cbListStatus" runat="server" AutoPostBack="true" RepeatDirection="Horizontal"
        OnSelectedIndexChanged="cbListStatus_SelectedIndexChanged" />
    <asp:Label ID="lblRecord" runat="server" />
    <asp:GridView ID="gvMember" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="100"
        OnRowDataBound="gvMember_RowDataBound" OnPageIndexChanging="gvMember_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="rank" />
            <asp:TemplateField />
            <asp:TemplateField />
            <asp:BoundField DataField="MemberGroupName" />
            <asp:BoundField DataField="MemberCode" />
            <asp:BoundField DataField="NameMember" />
            <asp:BoundField DataField="Totalpoint" />
            <asp:BoundField DataField="MemberBirthDay" />
            <asp:TemplateField Visible="false" />
            <asp:TemplateField />
            <asp:TemplateField />
            <asp:TemplateField />
            <asp:TemplateField />
        </Columns>
    </asp:GridView>
</form>
</body>
</html>
