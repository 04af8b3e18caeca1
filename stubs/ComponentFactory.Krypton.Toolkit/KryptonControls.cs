// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), which no package registry
// serves: the controls the Studio UI's Configurator uses, as thin subclasses of the WinForms ones.
using System.ComponentModel;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// The texts a Krypton control shows; each one sets the control's Text.
    /// </summary>
    public class KryptonValues
    {
        private readonly Control owner;

        public KryptonValues(Control owner)
        {
            this.owner = owner;
        }

        public string Text
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }

        public string Heading
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }

        /// <summary>
        /// Shown after the heading when not empty.
        /// </summary>
        public string Description
        {
            // In this stub, Description always reads back as empty and setting it appends to the
            // control's Text, unlike Krypton, which keeps the description as its own value, shown
            // apart from the heading.
            get { return ""; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    owner.Text += " - " + value;
                }
            }
        }
    }

    public class KryptonForm : Form
    {
    }

    /// <summary>
    /// Here the manager only adds itself to the container, while Krypton's manager also sets the
    /// global palette for the application's Krypton controls.
    /// </summary>
    public class KryptonManager : Component
    {
        public KryptonManager(IContainer container)
        {
            container.Add(this);
        }
    }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Panel1 and Panel2 are panels that fill the split container's own two panels.
    /// </summary>
    public class KryptonSplitContainer : SplitContainer
    {
        public KryptonSplitContainer()
        {
            Panel1 = new KryptonPanel { Dock = DockStyle.Fill };
            Panel2 = new KryptonPanel { Dock = DockStyle.Fill };
            base.Panel1.Controls.Add(Panel1);
            base.Panel2.Controls.Add(Panel2);
        }

        public new KryptonPanel Panel1 { get; }
        public new KryptonPanel Panel2 { get; }
    }

    public class KryptonHeader : Label
    {
        public KryptonHeader()
        {
            Values = new KryptonValues(this);
        }

        public KryptonValues Values { get; }
    }

    public class KryptonGroupBox : GroupBox, ISupportInitialize
    {
        public KryptonGroupBox()
        {
            Values = new KryptonValues(this);
            Panel = new KryptonPanel { Dock = DockStyle.Fill };
            Controls.Add(Panel);
        }

        public KryptonValues Values { get; }
        public KryptonPanel Panel { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class KryptonButton : Button
    {
        public KryptonButton()
        {
            Values = new KryptonValues(this);
        }

        public KryptonValues Values { get; }
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel()
        {
            Values = new KryptonValues(this);
        }

        public KryptonValues Values { get; }
    }

    public class KryptonTextBox : TextBox
    {
    }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class KryptonDataGridView : DataGridView
    {
    }
}
