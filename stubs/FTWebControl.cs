// Stand-in for the FTWebControl library of web controls, which no package registry serves. The
// pages use only what these controls inherit, so each one is the plain ASP.NET control.
using System.Web.UI.WebControls;

namespace FTWebControl
{
    public class FTWebButton : Button
    {
    }

    public class FTWebLabel : Label
    {
    }

    public class FTWebLiteral : Literal
    {
    }
}
