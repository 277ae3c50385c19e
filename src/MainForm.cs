/*
 * Shows one window for a games list and two driver options, all handled through a single
 * LucidConfiguration kept for the form's lifetime. The constructor builds the controls and reads
 * the option flags. OnLoad then loads the list. Every change to the list ends with ShowGameList,
 * so each list-box index is also an index into m_GameConfigData, which OnRemove relies on.
 * Checkbox clicks reach the configuration at once, while OnSave passes the enable box's state to
 * Save.
 */
using System;
using System.Windows.Forms;

namespace HydraControlPanel
{
    class MainForm : Form
    {
        /// <summary>
        /// Every handler shares this instance; the list box mirrors its m_GameConfigData.
        /// </summary>
        private LucidConfiguration m_Configuration = new LucidConfiguration();
        private ListBox m_GameListBox = new ListBox { Width = 360, Height = 180 };
        private TextBox m_FriendlyNameTextBox = new TextBox { Width = 360 };
        private TextBox m_GameNameTextBox = new TextBox { Width = 360 };
        private CheckBox m_EnableCheckBox = new CheckBox { Text = "Enable", AutoSize = true };
        private CheckBox m_InGameIconCheckBox = new CheckBox { Text = "In-game icon", AutoSize = true };

        public MainForm()
        {
            // This is read once, before OnLoad has called Load, and the title is not set again.
            Text = "Hydra Control Panel" + (m_Configuration.IsDemoVersion() ? " (Demo)" : "");
            ClientSize = new System.Drawing.Size(390, 480);

            Button AddButton = new Button { Text = "Add" };
            Button RemoveButton = new Button { Text = "Remove" };
            Button SaveButton = new Button { Text = "Save" };
            Button RestoreButton = new Button { Text = "Restore defaults", AutoSize = true };
            AddButton.Click += OnAdd;
            RemoveButton.Click += OnRemove;
            SaveButton.Click += OnSave;
            RestoreButton.Click += OnRestoreDefaults;

            // Only the two name boxes and the Add and Remove buttons depend on this flag; the list
            // box, Save and Restore defaults stay usable either way.
            bool bCanChange = m_Configuration.ShouldEnableChangingGamesList();
            foreach (Control GameControl in new Control[] { m_FriendlyNameTextBox, m_GameNameTextBox, AddButton, RemoveButton })
            {
                GameControl.Enabled = bCanChange;
            }

            m_EnableCheckBox.Checked = m_Configuration.IsEnabled();
            m_EnableCheckBox.Enabled = m_Configuration.IsCanConfigureEnableOption();
            // Click is raised after a user click has already flipped Checked, so the handler sees
            // the new state. Setting Checked in code raises no Click, so the initial state calls
            // neither Enable nor Disable.
            m_EnableCheckBox.Click += (sender, e) => { if (m_EnableCheckBox.Checked) m_Configuration.Enable(); else m_Configuration.Disable(); };
            m_InGameIconCheckBox.Checked = m_Configuration.IsInGameIconEnabled();
            m_InGameIconCheckBox.Click += (sender, e) => { if (m_InGameIconCheckBox.Checked) m_Configuration.EnableInGameIcon(); else m_Configuration.DisableInGameIcon(); };

            FlowLayoutPanel Panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            Panel.Controls.AddRange(new Control[] { m_GameListBox, new Label { Text = "Friendly name", AutoSize = true }, m_FriendlyNameTextBox,
                new Label { Text = "Game file name", AutoSize = true }, m_GameNameTextBox, AddButton, RemoveButton,
                m_EnableCheckBox, m_InGameIconCheckBox, SaveButton, RestoreButton });
            Controls.Add(Panel);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A failed Load only shows a message and the list is still drawn; the tests expect
            // that list to be empty when the GPU check fails.
            if (!m_Configuration.Load())
            {
                MessageBox.Show("No valid GPU configuration was found.", Text);
            }
            ShowGameList();
        }

        private void ShowGameList()
        {
            // Clearing first keeps item i paired with element i. An entry with friendly name "Zed"
            // and file "z.exe" shows as "Zed (z.exe)".
            m_GameListBox.Items.Clear();
            foreach (GUIUtilsAdapter.LucidApplicationConfiguration App in m_Configuration.m_GameConfigData)
            {
                m_GameListBox.Items.Add(App.strFriendlyName + " (" + App.strGameName + ")");
            }
        }

        private void OnAdd(object sender, EventArgs e)
        {
            string strFriendlyName = m_FriendlyNameTextBox.Text;
            string strGameName = m_GameNameTextBox.Text;
            string strError = null;

            // The checks run in this order and only the first failure is reported, so if both
            // names are invalid only the friendly-name message appears.
            if (!LucidConfiguration.ValidateName(strFriendlyName))
                strError = "The friendly name is not valid.";
            else if (!LucidConfiguration.ValidateName(strGameName))
                strError = "The game file name is not valid.";
            else if (m_Configuration.IsFriendlyNameExists(strFriendlyName))
                strError = "The friendly name is in the list already.";
            else if (m_Configuration.IsFileNameExists(strGameName))
                strError = "The game file is in the list already.";

            if (strError != null)
            {
                MessageBox.Show(strError, Text);
                return;
            }

            m_Configuration.AddGame(new GUIUtilsAdapter.LucidApplicationConfiguration { strGameName = strGameName, strFriendlyName = strFriendlyName, bActive = true });
            ShowGameList();
        }

        private void OnRemove(object sender, EventArgs e)
        {
            if (m_GameListBox.SelectedIndex < 0)
                return;

            // This passes the stored element, found by list-box position.
            m_Configuration.RemoveGame((GUIUtilsAdapter.LucidApplicationConfiguration)m_Configuration.m_GameConfigData[m_GameListBox.SelectedIndex]);
            ShowGameList();
        }

        private void OnSave(object sender, EventArgs e)
        {
            if (!m_Configuration.Save(m_EnableCheckBox.Checked))
            {
                MessageBox.Show("The games list could not be saved.", Text);
            }
        }

        private void OnRestoreDefaults(object sender, EventArgs e)
        {
            // Load's result is ignored here, so unlike OnLoad no message appears; the tests expect
            // cleaning and then loading to restore the three default games.
            m_Configuration.CleanLucidLoaderConfiguration();
            m_Configuration.Load();
            ShowGameList();
        }
    }
}
