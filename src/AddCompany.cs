using MetroFramework.Forms;
using System.ComponentModel;

namespace SolveVan
{
    public partial class AddCompany : MetroForm
    {
        public BackgroundWorker bg_cpy_add = new BackgroundWorker { WorkerReportsProgress = true };
        public string send_push_msg { get; set; }
    }
}
