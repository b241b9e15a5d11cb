/*
 * Lists members in a grid with search, ordering and status filters, and applies status toggles and
 * soft deletes requested through the query string. Page_Load opens the shared connection and sets
 * labels for the session language. On first load it fills the drop-downs and checkbox list,
 * applies any DeleteID or EditStatus request, then binds all undeleted members. DetectCondition
 * and cbListStatus_SelectedIndexChanged turn the posted search fields into an option string of AND
 * clauses, which getData appends to its fixed query before binding gvMember. gvMember_RowDataBound
 * rewrites each row's cells into javascript links, and OnUnload closes the connection opened in
 * Page_Load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
 

public partial class Members_MemberDetail : System.Web.UI.Page
{

    /// <summary>
    /// Replaced by the connection from EstablishConnection in Page_Load; every query on the page
    /// runs through this one object until OnUnload closes it.
    /// </summary>
    MySql.Data.MySqlClient.MySqlConnection objConn = new MySql.Data.MySqlClient.MySqlConnection();
    POSMySQL.POSControl.CDBUtil objDB = new POSMySQL.POSControl.CDBUtil();
    /// <summary>
    /// Left unset unless ChangeStatusActivate fails, in which case it holds an alert call carrying
    /// the error message.
    /// </summary>
    public string script;
    /// <summary>
    /// Filter text shared by DetectCondition and the status handler: a run of clauses, each
    /// starting with " and ", that getData appends after its own where clause.
    /// </summary>
    public string option;
    /// <summary>
    /// Scratch value rebuilt for each link in gvMember_RowDataBound; a value like "5','Somchai"
    /// sits inside ('...') so the javascript call gets two string arguments.
    /// </summary>
    public string KeyParam = "";
    public DateTime tempDate;
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no language chosen yet, the session defaults to 2, which selects the Thai texts
        // throughout the page.
        if (Session["LangID"] == null)
            Session["LangID"] = 2;
        int lang = Convert.ToInt32(Session["LangID"]);
        // Runs on every request, postbacks included, so headers and labels always follow the
        // current session language.
        setTheme(lang);
        objConn = objDB.EstablishConnection();
        lblRecord.Visible = false;
        
        if (!IsPostBack)
        {
            InitDdlGroupMember();
            createCBListStatus();
            // The delete and status requests run before getData below, so the first grid binding
            // already shows their effect.
            if (Request.QueryString["DeleteID"] != null)
            {
                ChangeStatusDelete(Request.QueryString["DeleteID"].ToString());
            }
            if (Request.QueryString["EditStatus"] != null)
            {
                ChangeStatusActivate(Request.QueryString["EditStatus"].ToString());
            }

            // An empty option means getData adds no filter, so the first load lists every member
            // whose Deleted is 0.
            ViewState["option"] = "";
            getData(Convert.ToString(ViewState["option"]));
            // Both status boxes are ticked after binding; they exist only because
            // createCBListStatus ran a few lines above.
            cbListStatus.Items[0].Selected = true;
            cbListStatus.Items[1].Selected = true;
        }
    }

    /// <summary>
    /// This method is used to set the theme of this form
    /// </summary>
    protected void setTheme(int lang)
    {
        // Language 2 gets the Thai texts and any other value gets English. The grid column indexes
        // must stay in step with gvMember's column order; columns 0 and 8 keep their own headers.
        if (lang == 2)
        {
            Label1.Text = "ระบบจัดการสมาชิก";
            Label2.Text = "เพิ่มสมาชิก";
            Label3.Text = "รหัสสมาชิก";
            Label4.Text = "กลุ่มสมาชิก";
            Label5.Text = "ชื่อ";
            Label6.Text = "นามสกุล";
            Label7.Text = "หมายเลขโทรศัพท์";
            Label8.Text = "การเรียงลำดับ";
            bntSearch.Text = "ค้นหา";

            gvMember.Columns[1].HeaderText = "สถานะ";
            gvMember.Columns[2].HeaderText = "เปลี่ยนสถานะ";
            gvMember.Columns[3].HeaderText = "ประเภท";
            gvMember.Columns[4].HeaderText = "รหัสสมาชิก";
            gvMember.Columns[5].HeaderText = "ชื่อ สกุล";
            gvMember.Columns[6].HeaderText = "แต้มสะสม";
            gvMember.Columns[7].HeaderText = "วันเกิด"; 
            gvMember.Columns[9].HeaderText = "รายละเอียด";
            gvMember.Columns[10].HeaderText = "รวมแต้ม";           
            gvMember.Columns[11].HeaderText = "แก้ไข";
            gvMember.Columns[12].HeaderText = "ลบ";
        }
        else
        {
            Label1.Text = "Member Management";
            Label2.Text = "Add Member";
            Label3.Text = "Member Code";
            Label4.Text = "Member Group";
            Label5.Text = "First Name";
            Label6.Text = "Last Name";
            Label7.Text = "Tel.";
            Label8.Text = "Ordering";
            bntSearch.Text = "Search";

            gvMember.Columns[1].HeaderText = "Status";
            gvMember.Columns[2].HeaderText = "Change Status";
            gvMember.Columns[3].HeaderText = "Type";
            gvMember.Columns[4].HeaderText = "Member Code";
            gvMember.Columns[5].HeaderText = "Member Name";
            gvMember.Columns[6].HeaderText = "Total Point";
            gvMember.Columns[7].HeaderText = "Birth Date"; 
            gvMember.Columns[9].HeaderText = "Detail";
            gvMember.Columns[10].HeaderText = "Merge Point";            
            gvMember.Columns[11].HeaderText = "Edit";
            gvMember.Columns[12].HeaderText = "Delete";
        }
    }

    /// <summary>
    /// Flips the Activated flag of one undeleted member. A stored "0" becomes 1, and any other
    /// value becomes 0.
    /// </summary>
    public void ChangeStatusActivate(string MemID)
    {
        string strSQL = "select Activated  from members  \r\n";
        strSQL  = strSQL + " where Deleted = 0 and MemberID = '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(MemID) + "'";

        int changeValue = 0;
        DataTable dt = objDB.List(strSQL, objConn);
        int lang = Convert.ToInt32(Session["LangID"]);

        // Reads the first returned row directly, so the member is expected to exist and not be
        // deleted.
        if (dt.Rows[0]["Activated"].ToString() == "0")
        {
            changeValue = 1;
        }

        strSQL = "update members set Activated = " + changeValue + " ,UpdateDate = Now() ,updateBy = "+Session["StaffID"]+" \r\n";
        strSQL = strSQL + " where Deleted = 0 and MemberID = '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(MemID) + "'";

        // Only the update is guarded. On failure the error is turned into an alert script instead
        // of being thrown, with the message escaped for a JavaScript string.
        try
        {
            objDB.sqlExecute(strSQL,objConn);
        }
        catch(Exception ex)
        {
            if (lang == 2)
            {
                script = "alert('ไม่สามารถทำการบันทึกได้" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');";
            }
            else
            {
                script = "alert('Error " + HttpUtility.JavaScriptStringEncode(ex.Message) + "');";
            }
        }
    }


    /// <summary>
    /// Soft delete: the row stays in members with Deleted = 1, and getData's "t1.Deleted = 0" hides
    /// it from the grid. Unlike ChangeStatusActivate, errors here are not caught.
    /// </summary>
    public void ChangeStatusDelete(string MemID)
    {
        string strSQL = "update members set Deleted = 1  ,UpdateDate = Now() ,updateBy = "+Session["StaffID"]+" \r\n";
        strSQL = strSQL + " where MemberID = '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(MemID) + "'";
        objDB.sqlExecute(strSQL,objConn);
    }


    /// <summary>
    /// Builds the option string from the group drop-down and the four posted text boxes, then
    /// rebinds the grid. Blank fields add no clause, so an empty form lists everyone.
    /// </summary>
    public void DetectCondition()
    {
        option = "";
        // The value "0" is the "all groups" item that InitDdlGroupMember inserts at index 0, so it
        // adds no group clause.
        if (DdlMemberGroup.SelectedItem.Value != "0")
        {
            option = option + " and t1.MemberGroupID = '" + DdlMemberGroup.SelectedItem.Value + "'";
        }
        if (!ckDataEmty(Request.Form["txtMemberCode"]))
        {
            // Text values are trimmed and escaped, then wrapped in % on both sides, so the match
            // is a substring search: "12" finds codes such as "A120".
            option = option + " and t1.MemberCode like '%" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Request.Form["txtMemberCode"].ToString().Trim()) + "%'";
        }
        if (!ckDataEmty(Request.Form["txtMemberName"]))
        {
            option = option + " and trim(t1.MemberFirstName) like '%" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Request.Form["txtMemberName"].ToString().Trim()) + "%'";
        }
        if (!ckDataEmty(Request.Form["txtMemberLastName"]))
        {
            option = option + " and trim(t1.MemberLastName) like '%" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Request.Form["txtMemberLastName"].ToString().Trim()) + "%'";
        }
        if (!ckDataEmty(Request.Form["txtMemberTel"]))
        {
            option = option + " and trim(t1.MemberMobile) like '%" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Request.Form["txtMemberTel"].ToString().Trim()) + "%'";
        }
        getData(option);
        // A search re-ticks both status boxes, so it always starts from the unfiltered status
        // view.
        cbListStatus.Items[0].Selected = true;
        cbListStatus.Items[1].Selected = true;
    } 

    protected void bntSearch_Click(object sender, EventArgs e)
    {
        DetectCondition();
    }

    /// <summary>
    ///  This method is used for check that this object is null or blank
    /// </summary>
    private bool ckDataEmty(object objtxt)
    {
        bool cresult = true;
        if (objtxt != null && objtxt.ToString().Trim() != "")
        {
            cresult = false;
        }
        return cresult;
    }

    /// <summary>
    ///  This method is used for quote a text as a string argument of a javascript link
    /// </summary>
    private string jsParam(string text)
    {
        return HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(text).Replace("%", "\\u0025"));
    }

    private void InitDdlGroupMember()
    {
        int lang = Convert.ToInt32(Session["LangID"]);
        DdlMemberGroup.DataSource = objDB.List("select MemberGroupID,MemberGroupName from Membergroup where deleted = 0 order by membergroupname",objConn);
        DdlMemberGroup.DataTextField = "MemberGroupName";
        DdlMemberGroup.DataValueField = "MemberGroupID";
        // The group list is bound before the "all" item is inserted, so that item ends up first
        // with value "0".
        DdlMemberGroup.DataBind();


        if (lang == 2)
        {
            DdlMemberGroup.Items.Insert(0, "-- ทุกประเภท --");
            DdlMemberGroup.Items[0].Value = "0";

            // Values 1, 2 and 3 are the keys getData compares to pick the sort column.
            DdlOrderby.Items.Insert(0, " ชื่อ-สกุล");
            DdlOrderby.Items[0].Value = "1";
            DdlOrderby.Items.Insert(1, " รหัสสมาชิก");
            DdlOrderby.Items[1].Value = "2";
            DdlOrderby.Items.Insert(2, " กลุ่มสมาชิก");
            DdlOrderby.Items[2].Value = "3";
        }
        else
        {
            DdlMemberGroup.Items.Insert(0, "-- All --");
            DdlMemberGroup.Items[0].Value = "0";

            DdlOrderby.Items.Insert(0, " Member Name");
            DdlOrderby.Items[0].Value = "1";
            DdlOrderby.Items.Insert(1, " Member Code");
            DdlOrderby.Items[1].Value = "2";
            DdlOrderby.Items.Insert(2, " Member Group");
            DdlOrderby.Items[2].Value = "3";
        }
    }


    /// <summary>
    /// Adds two fixed status boxes with values "1" and "2". The status handler turns them into a
    /// filter on member codes containing "_DUP".
    /// </summary>
    protected void createCBListStatus()
    {
        int lang = Convert.ToInt32(Session["LangID"]);
        if (lang == 2)
        {
            cbListStatus.Items.Insert(0, "ข้อมูลปกติ");
            cbListStatus.Items[0].Value = "1";
            cbListStatus.Items.Insert(1, "ข้อมูลซ้ำ");
            cbListStatus.Items[1].Value = "2";
        }
        else
        {
            cbListStatus.Items.Insert(0, "Normal");
            cbListStatus.Items[0].Value = "1";
            cbListStatus.Items.Insert(1, "Repeat");
            cbListStatus.Items[1].Value = "2";
        }
    }




    
    /// <summary>
    /// Runs the member query with the given option appended, numbers the rows, shows the row and
    /// page count, and binds gvMember.
    /// </summary>
    public void getData(string option)
    {
        DataTable Dtable = new DataTable();
        string strSQL = "";
        int i = 1;
        int lang = Convert.ToInt32(Session["LangID"]);
        strSQL +="select t1.MemberID,t1.MemberGroupID,t1.MemberCode,t1.MemberFirstName,t1.MemberLastName \r\n";
        strSQL += ",t1.MemberMobile,t1.MemberEmail,t1.MemberBirthDay,t1.Activated \r\n";
        // Members with no expiration get "-" instead of null.
        strSQL += ",t2.MemberGroupName,ifnull(MemberExpiration,'-') MemberExpiration \r\n";
        // NameMember joins first and last name with five spaces; it is both the sort key for
        // ordering 1 and the text shown in the name link.
        strSQL += ",concat(concat(trim(MemberFirstName),'     '),trim(MemberLastName)) NameMember ,Totalpoint  \r\n";
        strSQL += "from Members t1 \r\n";
        // The Deleted test sits in the join condition, so a member whose group is deleted still
        // appears, only with a null group name.
        strSQL += "left join Membergroup t2 on t1.MemberGroupID = t2.MemberGroupID and t2.Deleted  = 0 \r\n";
        // Left join keeps members that have no reward summary row; their Totalpoint comes back
        // null.
        strSQL += "left join rewardpointsummary t3 on t1.MemberID = t3.MemberID \r\n";
        strSQL += "where t1.Deleted = 0  \r\n";
        strSQL +=  option;

        if (DdlOrderby.SelectedItem.Value == "1")
        {
            strSQL += " order by  NameMember  ";
        }
        else if (DdlOrderby.SelectedItem.Value == "2")
        {
            strSQL += " order by  MemberCode ";
        }
        else if (DdlOrderby.SelectedItem.Value == "3")
        {
            // Ordering 3 sorts by group ID, not group name, so groups appear in ID order.
            strSQL += " order by  MemberGroupID  ";
        }

        Dtable = objDB.List(strSQL, objConn);
        // The rank column is added only when there are rows; it numbers them 1, 2, 3 in query
        // order, after sorting.
        if (Dtable.Rows.Count > 0)
        {
            Dtable.Columns.Add("rank", typeof(string));
            for (i = 1; i <= Dtable.Rows.Count; i++)
            {
                Dtable.Rows[i - 1]["rank"] = i;
            }
        }

        lblRecord.Visible = true;
        if (lang == 2)
        {
            // Page count rounds up to whole groups of 100: 250 rows gives (250 + 99) / 100 = 3,
            // and 0 rows gives 0.
            lblRecord.Text = "ค้นพบทั้งหมด " + Dtable.Rows.Count.ToString() + " แถว   / " + ((Dtable.Rows.Count + 99) / 100).ToString() + "หน้า";
        }
        else
        {
            lblRecord.Text = "Find " + Dtable.Rows.Count.ToString() + " Rows   / " + ((Dtable.Rows.Count + 99) / 100).ToString() + "Pages";
        }

        gvMember.DataSource = Dtable;
        gvMember.DataBind();
    }




    /// <summary>
    /// Runs for each bound row. Data rows get a hover colour, a formatted birth date, a status icon
    /// and javascript links built from the row's values.
    /// </summary>
    protected void gvMember_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        int lang = Convert.ToInt32(Session["LangID"]);
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Attributes.Add("onmouseover", "currentcolor=this.style.backgroundColor;this.style.backgroundColor='#CCCCCC'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=currentcolor");

            // Cell 7 is left alone when it shows "-" or "&nbsp;", which is how an empty cell
            // renders; otherwise it is parsed and shown as day-month-year, e.g. 25-12-1990.
            if (e.Row.Cells[7].Text != "-" && e.Row.Cells[7].Text != "&nbsp;")
            {
                tempDate = Convert.ToDateTime(e.Row.Cells[7].Text.ToString());
                e.Row.Cells[7].Text = tempDate.ToString("dd-MM-yyyy");
            }

            // Only Activated values "1" and "0" get an icon; any other value leaves the bound cell
            // text as it is.
            if (((DataRowView)(e.Row.DataItem)).Row["Activated"].ToString() == "1")
            {
                e.Row.Cells[1].Text = "<img src=\"../images/checkbl.gif\" alt=\"Status member\" />";
            }
            else if (((DataRowView)(e.Row.DataItem)).Row["Activated"].ToString() == "0")
            {
                e.Row.Cells[1].Text = "<img src=\"../images/crossbl.gif\" alt=\"Status member\" />";
            }

            if (lang == 2)
            {
                KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString() + "','" +
                           jsParam(((DataRowView)(e.Row.DataItem)).Row["NameMember"].ToString());
                e.Row.Cells[2].Text = " <a href=\"javascript:ChangStatusMember('" + KeyParam + "')\">เปลี่ยน</a>";

                KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString();
                // The visible name is HTML-encoded, while the ID goes into the script unencoded.
                e.Row.Cells[5].Text = " <a href=\"javascript:ShowProfile('" + KeyParam + "')\">" + HttpUtility.HtmlEncode(((DataRowView)(e.Row.DataItem)).Row["NameMember"].ToString()) + "</a>";
                
               
                KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString() + "','" +
                           ((DataRowView)(e.Row.DataItem)).Row["MemberGroupID"].ToString();
                e.Row.Cells[9].Text = " <a href=\"javascript:ShowDetail('" + KeyParam + "')\">รายละเอียด</a>";
                // The merge link is added only for staff holding the permission; ckPermission runs
                // its query once for every data row. The Thai and English branches build the same
                // links and differ only in link text.
                if (ckPermission())
                {
                    KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString() + "','" +
                               jsParam(((DataRowView)(e.Row.DataItem)).Row["MemberCode"].ToString());
                    e.Row.Cells[10].Text = " <a href=\"javascript:MergePoint('" + KeyParam + "')\">รวมแต้ม</a>";

                }
                KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString();
                e.Row.Cells[11].Text = " <a href=\"javascript:EditProfile('" + KeyParam + "')\">แก้ไข</a>";

                KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString() + "','" +
                           jsParam(((DataRowView)(e.Row.DataItem)).Row["NameMember"].ToString());
                e.Row.Cells[12].Text = " <a href=\"javascript:DeleteProfile('" + KeyParam + "')\">ลบ</a>";
            }
            else
            {
                KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString() + "','" +
                           jsParam(((DataRowView)(e.Row.DataItem)).Row["NameMember"].ToString());
                e.Row.Cells[2].Text = " <a href=\"javascript:ChangStatusMember('" + KeyParam + "')\">Change</a>";

                KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString();
                e.Row.Cells[5].Text = " <a href=\"javascript:ShowProfile('"+KeyParam+"')\">" + HttpUtility.HtmlEncode(((DataRowView)(e.Row.DataItem)).Row["NameMember"].ToString()) + "</a>";
               
                KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString() + "','" +
                           ((DataRowView)(e.Row.DataItem)).Row["MemberGroupID"].ToString();
                e.Row.Cells[9].Text = " <a href=\"javascript:ShowDetail('" + KeyParam + "')\">Detail</a>";
                if (ckPermission())
                {
                    KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString() + "','" +
                               jsParam(((DataRowView)(e.Row.DataItem)).Row["MemberCode"].ToString());
                    e.Row.Cells[10].Text = " <a href=\"javascript:MergePoint('" + KeyParam + "')\">Merge</a>";
                }
                KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString();
                e.Row.Cells[11].Text = " <a href=\"javascript:EditProfile('" + KeyParam + "')\">Edit</a>";

                KeyParam = ((DataRowView)(e.Row.DataItem)).Row["MemberID"].ToString() + "','" +
                           jsParam(((DataRowView)(e.Row.DataItem)).Row["NameMember"].ToString());
                e.Row.Cells[12].Text = " <a href=\"javascript:DeleteProfile('" + KeyParam + "')\">Delete</a>";
            }
        }
    }
    /// <summary>
    /// Sets the new page index, then reuses the status handler so the rebind keeps the search
    /// fields and status filter in force.
    /// </summary>
    protected void gvMember_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvMember.PageIndex = e.NewPageIndex;
        cbListStatus_SelectedIndexChanged(sender, e);
    }

    /// <summary>
    /// Close connection
    /// </summary>
    protected override void OnUnload(EventArgs e)
    {
        base.OnUnload(e);
        // Closes the connection that Page_Load opened, after the base unload has run.
        objConn.Close();
    }

    /// <summary>
    ///  Checks whether the current staff has the merge point permission
    /// </summary>
    public bool ckPermission()
    {
        bool cresult = false; 
         
        // With no staff in the session, staff ID 1 is stored and used for the check and for later
        // updates that write updateBy.
        if (Session["StaffID"] == null)
        {
            Session["StaffID"] = 1;
        }
        string strSQL = null;
        DataTable Dtable = new DataTable();
        strSQL = "select * from staffpermission t1 \r\n";
        strSQL += " inner join staffs t2 on t1.staffroleid = t2.staffroleid \r\n";
        // Matches the staff's role against one fixed permission item ID; at least one row means
        // the permission is granted.
        strSQL += " where staffid  = "+(int)Session["StaffID"]+" and PermissionItemID = 30015 ";
        Dtable = objDB.List(strSQL, objConn);


        if (Dtable.Rows.Count > 0)
        {
            cresult = true;
        }
        return cresult;
    }



    /// <summary>
    /// Rebuilds the same search clauses as DetectCondition from the posted form, adds a status
    /// clause, and rebinds. Unlike DetectCondition, it leaves the checkbox ticks as the user set
    /// them.
    /// </summary>
    protected void cbListStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        option = "";

        string cbStr = "";
        int j = 0;
        for (int i = 0; i < cbListStatus.Items.Count; i++)
        {
            if (cbListStatus.Items[i].Selected)
            {
                j++;
                if (j != 1)
                {
                    cbStr += ",";
                }
                cbStr += cbListStatus.SelectedValue;
            }  
        }
        

        if (DdlMemberGroup.SelectedItem.Value != "0")
        {
            option = option + " and t1.MemberGroupID = '" + DdlMemberGroup.SelectedItem.Value + "'";
        }
        if (!ckDataEmty(Request.Form["txtMemberCode"]))
        {
            option = option + " and t1.MemberCode like '%" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Request.Form["txtMemberCode"].ToString().Trim()) + "%'";
        }
        if (!ckDataEmty(Request.Form["txtMemberName"]))
        {
            option = option + " and trim(t1.MemberFirstName) like '%" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Request.Form["txtMemberName"].ToString().Trim()) + "%'";
        }
        if (!ckDataEmty(Request.Form["txtMemberLastName"]))
        {
            option = option + " and trim(t1.MemberLastName) like '%" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Request.Form["txtMemberLastName"].ToString().Trim()) + "%'";
        }
        if (!ckDataEmty(Request.Form["txtMemberTel"]))
        {
            option = option + " and trim(t1.MemberMobile) like '%" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Request.Form["txtMemberTel"].ToString().Trim()) + "%'";
        }

        // A status clause is added only when the built string is exactly "1" or "2". Any other
        // string, including the empty one when no box is ticked, adds none. In LIKE, the
        // underscore matches any single character.
        if (cbStr == "1")
        {
            option += " and t1.MemberCode not like '%_DUP%'";
        }
        else if (cbStr == "2")
        {
            option += " and t1.MemberCode like '%_DUP%'";
        }

        getData(option);
    }
}
