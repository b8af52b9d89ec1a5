using System.Web.UI;

namespace ASP
{
    /// <summary>
    /// The compiled class of ~/UserControls/PGNavigator.ascx. The tablet pages create it hidden,
    /// so it holds no content.
    /// </summary>
    public class usercontrols_pgnavigator_ascx : UserControl
    {
    }
}
