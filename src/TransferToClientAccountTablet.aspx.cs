/*
 * Builds and renders a tablet page for transferring funds to a client account: a form with
 * product, bank and account drop-downs, amount and narration boxes, a read-only disclaimer, submit
 * and clear buttons, hidden fields and a hidden password/token panel. FrameworkInitialize loads
 * the shared string resource, builds the control tree, then turns on request validation. The head
 * and form render through delegates, not the default child rendering. RenderForm writes each
 * FormSegments entry before the form child at the same index, then writes resource ranges, two
 * title values and script that embeds the controls' ClientIDs.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FT.PaymentGateway;
using FTWebControl;

namespace ASP
{
    /// <summary>
    /// Page class that sets up and renders the markup itself on top of the TransferToClientAccount
    /// base, which supplies the control fields, the titles, strCSS and cmdSubmit_Click.
    /// </summary>
    public class tablet_transfertoclientaccounttablet_aspx : TransferToClientAccount
    {
        private const string PageVirtualPath = "~/Tablet/TransferToClientAccountTablet.aspx";

        /// <summary>
        /// Loaded once per type on first construction and then shared by every instance;
        /// FrameworkInitialize points each page at it.
        /// </summary>
        private static object stringResource;

        /// <summary>
        /// Static markup for the form, one entry per form child. Entry i is written just before
        /// child i, so the count must match the 28 children added in BuildForm. Adding, removing or
        /// moving a child means editing the entry at the same index.
        /// </summary>
        private static readonly string[] FormSegments =
        {
            "\r\n    <div id=\"wrapperPopup\" class=\"container clear clearfix fs12\">\r\n        <div id=\"divPopupHdr\" style=\"display: none\">\r\n            ",
            "\r\n        </div>\r\n        <div id=\"divMenus\">\r\n            ",
            "\r\n        </div>\r\n        <div class=\"col_1_2\">\r\n            ",
            "\r\n            ",
            "\r\n        </div>\r\n       ",
            "\r\n        ",
            "\r\n        <div class=\"col_1_2 clear\">\r\n                ",
            "\r\n                ",
            "\r\n        </div>\r\n        <div class=\"col_1_2 clear\">\r\n                ",
            "\r\n                ",
            "\r\n        </div>\r\n            <div class=\"col_1_2 clear\">\r\n                ",
            "\r\n                ",
            "\r\n            </div>\r\n            <div class=\"col_1_2 clear\">\r\n                ",
            "&nbsp;\r\n                ",
            "\r\n        </div>\r\n        <div class=\"col_1_2 clear\">\r\n                &nbsp;",
            "\r\n            <div class=\"mB05\">&nbsp;</div>\r\n            <div class=\"mB05\">&nbsp;</div>\r\n        </div>\r\n        <div>\r\n            ",
            "\r\n            ",
            "\r\n            ",
            "\r\n            ",
            "\r\n            ",
            "\r\n            ",
            "\r\n             ",
            "\r\n        </div>\r\n                \r\n        <div id=\"divpopupSecondLevelAuth\" class=\"col_1_2 clear\" style=\"display:none\";>\r\n            <div class=\"row\">\r\n                ",
            "\r\n            </div>\r\n            <span>",
            " </span><span>\r\n                ",
            "\r\n                ",
            "\r\n                ",
            "\r\n            </span>\r\n        </div>\r\n        <div class=\"mB05\">&nbsp;<br /></div>\r\n          \r\n        "
        };

        public tablet_transfertoclientaccounttablet_aspx()
        {
            AppRelativeVirtualPath = PageVirtualPath;
            // Only the first construction reads the resource; later pages reuse the cached object.
            if (stringResource == null)
            {
                stringResource = ReadStringResource();
            }
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // Must run before rendering, because RenderForm's WriteUTF8ResourceString calls read
            // from this resource at the given offsets.
            SetStringResourcePointer(stringResource, 0);
            BuildControlTree();
            // Runs after the tree is built; request collections are checked for dangerous input
            // when they are read.
            Request.ValidateInput();
        }

        #region Control tree

        /// <summary>
        /// Fills the page's Controls in render order: doctype and html opening, head, script
        /// includes and body opening, form, then the closing tags.
        /// </summary>
        private void BuildControlTree()
        {
            Title = "PaymentGateway-To Client Account";
            // Culture is set up before any labels or lists are created.
            InitializeCulture();

            AddChildren(this,
                new LiteralControl("\r\n<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n"),
                BuildHead(),
                new LiteralControl("\r\n<script language=\"javascript\" type=\"text/javascript\" src=\"../Scripts/jquery.js\"></script>\r\n<script language=\"javascript\" type=\"text/javascript\" src=\"../Scripts/jquery.simplemodal.js\"></script>\r\n<script language=\"javascript\" type=\"text/javascript\" src=\"../Scripts/Function.js\"></script>\r\n<script language=\"javascript\" type=\"text/javascript\" src=\"../Scripts/Global.js\"></script>\r\n<script language=\"javascript\" type=\"text/javascript\" src=\"../Scripts/Constants.js\"></script>\r\n\r\n<body onload=\"window.scrollTo(0,0);\">\r\n"),
                BuildForm(),
                new LiteralControl("\r\n</body>\r\n</html>\r\n"));
        }

        private HtmlHead BuildHead()
        {
            Head1 = new HtmlHead("head");
            Head1.ID = "Head1";

            HtmlMeta viewport = new HtmlMeta();
            viewport.Name = "viewport";
            viewport.Content = "width=device-width, initial-scale=1.0, maximum-scale=1.0";

            AddChildren(Head1, viewport);
            // The delegate takes over rendering of the head's children, so RenderHead has to
            // render the viewport meta itself.
            Head1.SetRenderMethodDelegate(RenderHead);
            return Head1;
        }

        /// <summary>
        /// Creates the form controls, assigns them to the inherited fields and adds them in the
        /// order that FormSegments and RenderForm depend on.
        /// </summary>
        private HtmlForm BuildForm()
        {
            form1 = new HtmlForm();
            form1.ID = "form1";

            // The user controls are attached to this page before use and start invisible. Only the
            // shown code sets their visibility, and it leaves both hidden.
            PopupHeader1 = new usercontrols_popupheader_ascx();
            PopupHeader1.InitializeAsUserControl(Page);
            PopupHeader1.ID = "PopupHeader1";
            PopupHeader1.Visible = false;

            PGMenus1 = new usercontrols_pgnavigator_ascx();
            PGMenus1.InitializeAsUserControl(Page);
            PGMenus1.ID = "PGMenus1";
            PGMenus1.Visible = false;

            lblSelectExchange = CreateLabel("lblSelectExchange", "Select Product :");
            // The tab order runs product (1), bank (2), account (3) and Submit (4). The OTP panel
            // has its own order: box 1, Authenticate 2, Cancel 3.
            cmbExchangesel = CreateDropDown("cmbExchangesel", 1);

            lblSelectBank = CreateLabel("lblSelectBank", "Bank :");
            cmbBankSelection = CreateDropDown("cmbBankSelection", 2);
            // The bank and account rows are each one div wrapping a label and a drop-down, so each
            // renders as a single form child at index 4 and 5.
            trBankSelection = CreateDiv("trBankSelection", "col_1_2");
            AddChildren(trBankSelection,
                new LiteralControl("\r\n                  "),
                lblSelectBank,
                new LiteralControl("\r\n                "),
                cmbBankSelection,
                new LiteralControl("\r\n        "));

            lblSelBankAcct = CreateLabel("lblSelBankAcct", "Account No:");
            ddlBankacct1 = CreateDropDown("ddlBankacct1", 3);
            trAccountNo = CreateDiv("trAccountNo", "col_1_2");
            AddChildren(trAccountNo,
                new LiteralControl("\r\n            "),
                lblSelBankAcct,
                new LiteralControl("\r\n            "),
                ddlBankacct1,
                new LiteralControl("\r\n        "));

            Label4 = CreateLabel("Label4", "Amount :");
            // Length limits: Amount takes up to 11 characters and Narration up to 125.
            txtAmount = CreateTextBox("txtAmount", 11);

            Label5 = CreateLabel("Label5", "Narration :");
            txtNarration = CreateTextBox("txtNarration", 125);

            Label3 = CreateLabel("Label3", "Disclaimers Notification :");
            txtDisclaimer = BuildDisclaimer();

            cmdSubmit = new FTWebButton();
            cmdSubmit.ApplyStyleSheetSkin(this);
            cmdSubmit.ID = "cmdSubmit";
            cmdSubmit.TabIndex = 4;
            cmdSubmit.CssClass = "btn1";
            cmdSubmit.Text = "Submit";
            // The client Submit() must return true for the postback, and so cmdSubmit_Click, to
            // happen; a false return stops it in the browser.
            cmdSubmit.OnClientClick = "javascript:return Submit();";
            cmdSubmit.Click += cmdSubmit_Click;

            // Clear has no server handler. Its client script returns the value of ClearForm(), so
            // clearing is done in the browser.
            cmdClear = new Button();
            cmdClear.ApplyStyleSheetSkin(this);
            cmdClear.ID = "cmdClear";
            cmdClear.CssClass = "btn1";
            cmdClear.Text = "Clear";
            cmdClear.OnClientClick = "javascript:return ClearForm();";

            lblMessage = new HtmlGenericControl("div");
            lblMessage.ID = "lblMessage";

            // Passing true also sets the input's name to the ID; hidDefaultBank is created with
            // false, so it gets no explicit name.
            hdUserId = CreateHidden("hdUserId", true);
            hdGroupId = CreateHidden("hdGroupId", true);
            hdProduct = CreateHidden("hdProduct", true);
            hdTransactionId = CreateHidden("hdTransactionId", true);
            hdKey = CreateHidden("hdKey", true);
            hidErrMsgTitle = CreateHidden("hidErrMsgTitle", true);
            hidDefaultBank = CreateHidden("hidDefaultBank", false);

            Label1 = new Label();
            Label1.ApplyStyleSheetSkin(this);
            Label1.ID = "Label1";

            lblPasswordToken = new FTWebLiteral();
            lblPasswordToken.ID = "lblPasswordToken";
            lblPasswordToken.Text = "Password/Token:";

            // The one-time password or token input takes at most 8 characters and has browser
            // autocomplete off.
            txtOtp = new HtmlInputPassword();
            txtOtp.ID = "txtOtp";
            txtOtp.Attributes["type"] = "password";
            txtOtp.Attributes["tabindex"] = "1";
            txtOtp.MaxLength = 8;
            txtOtp.Attributes["autocomplete"] = "off";

            // Authenticate has no Text set here. Its client handler is passed a page-number
            // constant defined in the included script files.
            btnAuth = new FTWebButton();
            btnAuth.ApplyStyleSheetSkin(this);
            btnAuth.ID = "btnAuth";
            btnAuth.TabIndex = 2;
            btnAuth.CssClass = "btn pR3";
            btnAuth.OnClientClick = "javascript:return AuthenticateOtp(CONST_PGTOCLIENTACCOUNT_PAGENO);";

            btnCancl = new FTWebButton();
            btnCancl.ApplyStyleSheetSkin(this);
            btnCancl.ID = "btnCancl";
            btnCancl.Text = "Cancel";
            btnCancl.TabIndex = 3;
            btnCancl.CssClass = "btn pR3";
            btnCancl.OnClientClick = "javascript:return Cancel();";

            CustArea11 = CreateDiv("CustArea11", "col_1_2 clear");
            AddChildren(CustArea11, new LiteralControl("\r\n\t\t"));

            // The order of this list is the index order RenderForm uses. For example, child 0
            // (PopupHeader1) follows the wrapper opening in segment 0, and child 22 (Label1) sits
            // inside the second-level-auth row in segment 22.
            AddChildren(form1,
                PopupHeader1,
                PGMenus1,
                lblSelectExchange,
                cmbExchangesel,
                trBankSelection,
                trAccountNo,
                Label4,
                txtAmount,
                Label5,
                txtNarration,
                Label3,
                txtDisclaimer,
                cmdSubmit,
                cmdClear,
                lblMessage,
                hdUserId,
                hdGroupId,
                hdProduct,
                hdTransactionId,
                hdKey,
                hidErrMsgTitle,
                hidDefaultBank,
                Label1,
                lblPasswordToken,
                txtOtp,
                btnAuth,
                btnCancl,
                CustArea11);

            // With this delegate the form's children render only through RenderForm, in the order
            // it chooses.
            form1.SetRenderMethodDelegate(RenderForm);
            return form1;
        }

        /// <summary>
        /// Read-only multi-line box, 368 by 61 pixels, with 8-point Tahoma text; nothing here sets
        /// its text.
        /// </summary>
        private TextBox BuildDisclaimer()
        {
            TextBox disclaimer = new TextBox();
            disclaimer.ApplyStyleSheetSkin(this);
            disclaimer.ID = "txtDisclaimer";
            disclaimer.Attributes["Style"] = "z-index: 105; left: 8px; position: static;  top: 240px";
            disclaimer.Font.Bold = false;
            disclaimer.Font.Size = FontUnit.Point(8);
            disclaimer.Font.Names = new string[] { "Tahoma" };
            disclaimer.Width = Unit.Pixel(368);
            disclaimer.TextMode = TextBoxMode.MultiLine;
            disclaimer.ReadOnly = true;
            disclaimer.Height = Unit.Pixel(61);
            return disclaimer;
        }

        #endregion

        #region Control helpers

        /// <summary>
        /// Adds each child through IParserAccessor, so the children land in the parent's Controls
        /// in argument order, as parsed markup would.
        /// </summary>
        private static void AddChildren(Control parent, params Control[] children)
        {
            IParserAccessor accessor = parent;
            foreach (Control child in children)
            {
                accessor.AddParsedSubObject(child);
            }
        }

        private FTWebLabel CreateLabel(string id, string text)
        {
            FTWebLabel label = new FTWebLabel();
            label.ApplyStyleSheetSkin(this);
            label.ID = id;
            label.Text = text;
            return label;
        }

        private DropDownList CreateDropDown(string id, short tabIndex)
        {
            DropDownList list = new DropDownList();
            list.ApplyStyleSheetSkin(this);
            list.ID = id;
            list.TabIndex = tabIndex;
            return list;
        }

        private TextBox CreateTextBox(string id, int maxLength)
        {
            TextBox textBox = new TextBox();
            textBox.ApplyStyleSheetSkin(this);
            textBox.ID = id;
            textBox.MaxLength = maxLength;
            return textBox;
        }

        private static HtmlGenericControl CreateDiv(string id, string cssClass)
        {
            HtmlGenericControl div = new HtmlGenericControl("div");
            div.ID = id;
            div.Attributes["class"] = cssClass;
            return div;
        }

        private static HtmlInputHidden CreateHidden(string id, bool named)
        {
            HtmlInputHidden hidden = new HtmlInputHidden();
            hidden.ID = id;
            hidden.Attributes["type"] = "hidden";
            if (named)
            {
                hidden.Name = id;
            }
            return hidden;
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Writes the viewport meta, the head's first and only child, and then the inherited
        /// strCSS.
        /// </summary>
        private void RenderHead(HtmlTextWriter writer, Control container)
        {
            container.Controls[0].RenderControl(writer);
            writer.Write(strCSS);
        }

        /// <summary>
        /// Writes segment i and then child i for each segment, so a form with fewer children than
        /// segments would fail when the index goes past its Controls. After the loop come resource
        /// bytes 0 to 267, PageHeaderTitle, bytes 267 to 597, ErrorMessageTitle, the script, and a
        /// 4096-byte range from 597.
        /// </summary>
        private void RenderForm(HtmlTextWriter writer, Control container)
        {
            for (int index = 0; index < FormSegments.Length; index++)
            {
                writer.Write(FormSegments[index]);
                container.Controls[index].RenderControl(writer);
            }

            WriteUTF8ResourceString(writer, 0, 267, true);
            writer.Write(PageHeaderTitle);
            // The ranges join end to end: the second starts at 267, and 267 + 330 gives 597, where
            // the third range begins.
            WriteUTF8ResourceString(writer, 267, 330, true);
            writer.Write(ErrorMessageTitle);
            RenderScript(writer);
            WriteUTF8ResourceString(writer, 597, 4096, true);
        }

        /// <summary>
        /// Builds client script around the rendered ClientIDs. These can differ from the server IDs
        /// inside naming containers, so the script's eID lookups find the right elements.
        /// </summary>
        private void RenderScript(HtmlTextWriter writer)
        {
            // The opening text continues script begun in the resource range before it, ending
            // ClearForm and starting ClearFields. ClearFields resets the product choice, amount,
            // narration and message.
            writer.Write("\", 'Are you sure you want to clear all the items?');\r\n            }\r\n            catch (Exception) { }\r\n\r\n            return false;\r\n        }\r\n\r\n        function ClearFields() {\r\n            try {\r\n                eID(\"");
            writer.Write(cmbExchangesel.ClientID);
            writer.Write("\").selectedIndex = 0;\r\n                eID(\"");
            writer.Write(txtAmount.ClientID);
            writer.Write("\").value = \"\";\r\n                eID(\"");
            writer.Write(txtNarration.ClientID);
            writer.Write("\").value = \"\";\r\n                eID(\"");
            writer.Write(lblMessage.ClientID);
            // validateForm reads the amount box and the selected product index. An index of 0 or
            // less shows the product error and resets the list to its first entry.
            writer.Write("\").innerHTML = \"\";\r\n            }\r\n            catch (Exception) { }\r\n\r\n            return false;\r\n        }\r\n\r\n        function validateForm() {\r\n            try {\r\n                var txtAmount = eID(\"");
            writer.Write(txtAmount.ClientID);
            writer.Write("\");\r\n                var iCount = eID(\"");
            writer.Write(cmbExchangesel.ClientID);
            writer.Write("\").selectedIndex;\r\n                if (iCount <= 0) {\r\n                    showPGErrorMsg('Please select Product');\r\n                    eID(\"");
            writer.Write(cmbExchangesel.ClientID);
            writer.Write("\").selectedIndex = 0;\r\n                    eID(\"");
            writer.Write(cmbExchangesel.ClientID);
        }

        #endregion
    }
}
