using System.Windows.Forms;

namespace BrisaLin.Presentation.Forms
{
}
