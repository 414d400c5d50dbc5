using MetroFramework.Forms;

namespace SolveVan
{
    public partial class AlertMessage : MetroForm
    {
        public AlertMessage(string header, string message)
        {
        }
    }
}
