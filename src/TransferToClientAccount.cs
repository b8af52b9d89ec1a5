/*
 * Fills a transfer form on the first request and appends a transfer record when the form is posted
 * back. On first load, `Page_Load` reads the XML data file and fills the product list from every
 * `Product` element. It fills the bank and account lists from the `Account` children of the user
 * named in the query string. `cmdSubmit_Click` checks the amount, reloads the same file through
 * `ReadData` and `FindUser`, and compares the user's `Token` attribute with the posted `txtOtp`
 * value. Only then does `RecordTransfer` add a line to a text file and return the new transaction
 * id for display.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using ASP;
using FTWebControl;

namespace FT.PaymentGateway
{
    /// <summary>
    /// This is the code-behind of the client-account transfer pages. It fills the user's choices
    /// on the first request and records a transfer once the Password/Token is confirmed.
    /// </summary>
    public class TransferToClientAccount : Page
    {
        #region Controls

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected usercontrols_popupheader_ascx PopupHeader1;
        protected usercontrols_pgnavigator_ascx PGMenus1;
        protected FTWebLabel lblSelectExchange;
        protected DropDownList cmbExchangesel;
        protected FTWebLabel lblSelectBank;
        protected DropDownList cmbBankSelection;
        protected HtmlGenericControl trBankSelection;
        protected FTWebLabel lblSelBankAcct;
        protected DropDownList ddlBankacct1;
        protected HtmlGenericControl trAccountNo;
        protected FTWebLabel Label4;
        protected TextBox txtAmount;
        protected FTWebLabel Label5;
        protected TextBox txtNarration;
        protected FTWebLabel Label3;
        protected TextBox txtDisclaimer;
        protected FTWebButton cmdSubmit;
        protected Button cmdClear;
        protected HtmlGenericControl lblMessage;
        protected HtmlInputHidden hdUserId;
        protected HtmlInputHidden hdGroupId;
        protected HtmlInputHidden hdProduct;
        protected HtmlInputHidden hdTransactionId;
        protected HtmlInputHidden hdKey;
        protected HtmlInputHidden hidErrMsgTitle;
        protected HtmlInputHidden hidDefaultBank;
        protected Label Label1;
        protected FTWebLiteral lblPasswordToken;
        protected HtmlInputPassword txtOtp;
        protected FTWebButton btnAuth;
        protected FTWebButton btnCancl;
        protected HtmlGenericControl CustArea11;

        #endregion

        protected string strCSS = "\r\n    <link href=\"../Styles/Tablet.css\" rel=\"stylesheet\" type=\"text/css\" />\r\n";
        protected string PageHeaderTitle = "Transfer to Client Account";
        /// <summary>
        /// Copied into the hidden field `hidErrMsgTitle` on first load, so the value travels with
        /// the page to the browser.
        /// </summary>
        protected string ErrorMessageTitle = "Payment Gateway";

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // On a postback the lists come back from view state, so filling them again would add
            // every item a second time.
            if (IsPostBack)
            {
                return;
            }

            // With no `UserId` in the query string this is null, `FindUser` matches no user, and
            // the bank and account lists stay empty.
            hdUserId.Value = Request.QueryString["UserId"];
            // Index 0 stands for no product: the page's validateForm refuses it.
            cmbExchangesel.Items.Add("Select");
            XmlDocument data = ReadData();
            // `//Product` matches `Product` elements at any depth, in document order; a missing
            // `Name` or `Code` attribute gives an empty string.
            foreach (XmlElement product in data.SelectNodes("//Product"))
            {
                cmbExchangesel.Items.Add(new ListItem(product.GetAttribute("Name"), product.GetAttribute("Code")));
            }

            XmlElement user = FindUser(data, hdUserId.Value);
            if (user != null)
            {
                foreach (XmlElement account in user.SelectNodes("Account"))
                {
                    string bank = account.GetAttribute("Bank");
                    // `Items.Add(string)` sets both text and value to the bank name, so
                    // `FindByValue` keeps each bank once. Account numbers are added without that
                    // check and without any link to the chosen bank.
                    if (cmbBankSelection.Items.FindByValue(bank) == null)
                    {
                        cmbBankSelection.Items.Add(bank);
                    }
                    ddlBankacct1.Items.Add(account.GetAttribute("Number"));
                }
            }

            txtDisclaimer.Text = ConfigurationManager.AppSettings["Disclaimer"];
            hidErrMsgTitle.Value = ErrorMessageTitle;
        }

        /// <summary>
        /// The page posts here only after the Password/Token popup. Nothing is recorded unless the
        /// amount and the user's Password/Token are both right.
        /// </summary>
        protected void cmdSubmit_Click(object sender, EventArgs e)
        {
            decimal amount;
            // With `NumberStyles.Number` and the invariant culture, "1,250.50" parses to 1250.50
            // while "1.250,50" fails. Zero and negative amounts are refused as well.
            if (!decimal.TryParse(txtAmount.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) || amount <= 0)
            {
                lblMessage.InnerText = "Please enter a valid Amount.";
                return;
            }

            // The file is read again here, and the user id comes back from the hidden field rather
            // than the query string.
            XmlElement user = FindUser(ReadData(), hdUserId.Value);
            // The comparison is an exact, case-sensitive string match against the `Token`
            // attribute.
            if (user == null || user.GetAttribute("Token") != txtOtp.Value)
            {
                lblMessage.InnerText = "Invalid Password/Token";
                return;
            }

            // Reached only when both checks above pass, so a refused request writes nothing.
            int transactionId = RecordTransfer(amount);
            hdTransactionId.Value = transactionId.ToString(CultureInfo.InvariantCulture);
            lblMessage.InnerText = "Your request is submitted. Transaction Id: " + hdTransactionId.Value;
        }

        #endregion

        #region Data

        private XmlDocument ReadData()
        {
            XmlDocument data = new XmlDocument();
            data.Load(Server.MapPath("~/App_Data/PaymentGateway.xml"));
            return data;
        }

        private static XmlElement FindUser(XmlDocument data, string userId)
        {
            foreach (XmlElement user in data.SelectNodes("//User"))
            {
                if (user.GetAttribute("Id") == userId)
                {
                    return user;
                }
            }
            return null;
        }

        /// <summary>
        /// Each transfer is one tab-separated line whose first field is its transaction id, one
        /// above the last line's.
        /// </summary>
        private int RecordTransfer(decimal amount)
        {
            string path = Server.MapPath("~/App_Data/Transfers.txt");
            string[] records = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            // If the last line starts with "41", the new id is 42. A missing or empty file gives
            // 1. A first field that is not an integer makes `int.Parse` throw before anything is
            // appended.
            int transactionId = records.Length == 0 ? 1 : int.Parse(records[records.Length - 1].Split('\t')[0]) + 1;
            // Fields are written in this order: id, user, product code, bank, account, invariant
            // amount, narration, and local time in sortable form. The trailing "\r\n" keeps the
            // next read's last line on this record.
            File.AppendAllText(path, string.Join("\t",
                transactionId.ToString(CultureInfo.InvariantCulture),
                hdUserId.Value,
                cmbExchangesel.SelectedValue,
                cmbBankSelection.SelectedValue,
                ddlBankacct1.SelectedValue,
                amount.ToString(CultureInfo.InvariantCulture),
                txtNarration.Text,
                DateTime.Now.ToString("s", CultureInfo.InvariantCulture)) + "\r\n");
            return transactionId;
        }

        #endregion
    }
}
