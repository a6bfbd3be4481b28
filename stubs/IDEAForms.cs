// Stand-in written for this project: it replaces the maker's IDEA.Forms, which no registry
// serves. It holds only the members that LaborPAHs calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using IDEA.Library;

namespace IDEA.Forms
{
    /// <summary>
    /// pamatuje si polohu formuláře v nastavení uživatele
    /// </summary>
    public class RealPosition : Component
    {
        public RealPosition(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// při zavření uloží polohu formuláře a při načtení ji obnoví
        /// </summary>
        public void SetRestoreLocation(Form form, bool restore)
        {
            if (!restore)
                return;
            form.Load += delegate
            {
                object left = MyRegistry.UserAppDataRegistry.GetValue(form.Name + "Left");
                object top = MyRegistry.UserAppDataRegistry.GetValue(form.Name + "Top");
                if (left != null && top != null)
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = new Point(Convert.ToInt32(left), Convert.ToInt32(top));
                }
            };
            form.Closed += delegate
            {
                MyRegistry.UserAppDataRegistry.SetValue(form.Name + "Left", form.Left);
                MyRegistry.UserAppDataRegistry.SetValue(form.Name + "Top", form.Top);
            };
        }
    }

    /// <summary>
    /// okno "O programu"
    /// </summary>
    public class frmAboutForm : Form
    {
        private frmAboutForm(Assembly assembly)
        {
            Text = "O programu";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 150);

            Label label = new Label();
            label.SetBounds(12, 12, 296, 96);
            label.Text = string.Format("{0}\r\nVerze {1}\r\n{2}\r\n\r\n{3}",
                MyAssembly.GetAttribute<AssemblyTitleAttribute>(assembly).Title,
                assembly.GetName().Version,
                MyAssembly.GetAttribute<AssemblyCopyrightAttribute>(assembly).Copyright,
                MyAssembly.GetAttribute<AssemblyDescriptionAttribute>(assembly).Description);

            Button butOk = new Button();
            butOk.SetBounds(236, 116, 72, 24);
            butOk.Text = "OK";
            butOk.DialogResult = DialogResult.OK;
            AcceptButton = butOk;

            Controls.Add(label);
            Controls.Add(butOk);
        }

        /// <summary>
        /// modální okno s názvem, verzí, copyrightem a popisem programu
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowAbout()
        {
            using (frmAboutForm frm = new frmAboutForm(Assembly.GetCallingAssembly()))
            {
                frm.ShowDialog();
            }
        }
    }
}
