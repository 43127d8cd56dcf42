using System.Windows.Forms;

namespace ZaldaRo.Presentation.Forms
{
}
