using System.Web.UI;

namespace ASP
{
    /// <summary>
    /// The compiled class of ~/UserControls/PopupHeader.ascx. The tablet pages create it hidden,
    /// so it holds no content.
    /// </summary>
    public class usercontrols_popupheader_ascx : UserControl
    {
    }
}
