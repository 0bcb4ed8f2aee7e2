/*
 * Edits database connection settings. The constructor copies a DbConfigurationSettings into the
 * fields. The path button can replace the database file path. GetSettings builds a fresh settings
 * object from whatever the fields hold when it is read. The database location is shown as one path
 * joined from Directory and LocalDbName, and it is split back into those two parts on read. The
 * save button carries DialogResult.OK, so a caller can show the form with ShowDialog and read
 * GetSettings after it returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Classes.Database;

namespace DorvaFen.Core.Forms
{
    public class DBConnectionParametersForm : Form
    {
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox dbServerAddressField;
        private NumericUpDown dbServerPortSpinner;
        private ButtonTextBox dbPathField;
        private TextBox usernameField;
        private TextBox passwordField;
        private Button saveButton;

        /// <summary>
        /// Each read builds a new object. The path is split with Path.GetDirectoryName and
        /// Path.GetFileName, so C:\Data\main.fdb gives Directory C:\Data and LocalDbName main.fdb.
        /// The spinner's range of 1 to 65535 fits the int cast.
        /// </summary>
        public DbConfigurationSettings GetSettings => new DbConfigurationSettings
        {
            Server = dbServerAddressField.Text,
            Port = (int)dbServerPortSpinner.Value,
            Directory = Path.GetDirectoryName(dbPathField.Text),
            LocalDbName = Path.GetFileName(dbPathField.Text),
            UserId = usernameField.Text,
            Password = passwordField.Text
        };

        public DBConnectionParametersForm(DbConfigurationSettings settings)
        {
            InitializeComponent();

            // For a local database the address box is only disabled. It is still filled below, and
            // GetSettings still reads it.
            dbServerAddressField.Enabled = !settings.IsLocalDb;

            dbServerAddressField.Text = settings.Server;
            // A port outside 1 to 65535 makes NumericUpDown throw ArgumentOutOfRangeException.
            dbServerPortSpinner.Value = settings.Port;
            // Joins folder and file name into the single path that the picker and GetSettings
            // split again.
            dbPathField.Text = Path.Combine(settings.Directory, settings.LocalDbName);
            usernameField.Text = settings.UserId;
            passwordField.Text = settings.Password;
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            // Acts only when the sender is the path field's button. Any other sender leaves the
            // form unchanged.
            if (sender == dbPathField.Button)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.Filter = @"Database files | *.FDB;*.GDB | All files | *.*";
                    dialog.Multiselect = false;
                    // Lets a name for a file that does not exist yet be chosen.
                    dialog.CheckFileExists = false;
                    dialog.FileName = Path.GetFileName(dbPathField.Text);
                    dialog.InitialDirectory = Path.GetDirectoryName(dbPathField.Text);

                    // On cancel the path keeps its previous text.
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        dbPathField.Text = dialog.FileName;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 4-column grid. Address and port share row 0, and the path spans three columns
        /// in row 1. User name and password share row 2, and the save button spans all four columns
        /// in row 3.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            dbServerAddressField = new TextBox();
            dbServerPortSpinner = new NumericUpDown();
            usernameField = new TextBox();
            passwordField = new TextBox();
            saveButton = new Button();
            dbPathField = new ButtonTextBox();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)dbServerPortSpinner).BeginInit();
            SuspendLayout();

            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(label2, 2, 0);
            tableLayoutPanel1.Controls.Add(label3, 0, 1);
            tableLayoutPanel1.Controls.Add(label4, 0, 2);
            tableLayoutPanel1.Controls.Add(label5, 2, 2);
            tableLayoutPanel1.Controls.Add(dbServerAddressField, 1, 0);
            tableLayoutPanel1.Controls.Add(dbServerPortSpinner, 3, 0);
            tableLayoutPanel1.Controls.Add(dbPathField, 1, 1);
            tableLayoutPanel1.Controls.Add(passwordField, 3, 2);
            tableLayoutPanel1.Controls.Add(saveButton, 0, 3);
            tableLayoutPanel1.Controls.Add(usernameField, 1, 2);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(484, 153);
            tableLayoutPanel1.TabIndex = 0;

            label1.Anchor = AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new Point(4, 12);
            label1.Margin = new Padding(3, 8, 3, 3);
            label1.Name = "label1";
            label1.Size = new Size(152, 13);
            label1.TabIndex = 0;
            label1.Text = "Адрес сервера базы данных";

            label2.Anchor = AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Location = new Point(271, 12);
            label2.Margin = new Padding(3, 8, 3, 3);
            label2.Name = "label2";
            label2.Size = new Size(102, 13);
            label2.TabIndex = 1;
            label2.Text = "Порт подключения";

            label3.Anchor = AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new Point(4, 44);
            label3.Margin = new Padding(3, 8, 3, 3);
            label3.Name = "label3";
            label3.Size = new Size(143, 13);
            label3.TabIndex = 2;
            label3.Text = "Путь к файлу базы данных";

            label4.Anchor = AnchorStyles.Left;
            label4.AutoSize = true;
            label4.Location = new Point(4, 76);
            label4.Margin = new Padding(3, 8, 3, 3);
            label4.Name = "label4";
            label4.Size = new Size(103, 13);
            label4.TabIndex = 3;
            label4.Text = "Имя пользователя";

            label5.Anchor = AnchorStyles.Left;
            label5.AutoSize = true;
            label5.Location = new Point(271, 76);
            label5.Margin = new Padding(3, 8, 3, 3);
            label5.Name = "label5";
            label5.Size = new Size(45, 13);
            label5.TabIndex = 4;
            label5.Text = "Пароль";

            dbServerAddressField.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            dbServerAddressField.Location = new Point(163, 9);
            dbServerAddressField.Margin = new Padding(3, 8, 3, 3);
            dbServerAddressField.Name = "dbServerAddressField";
            dbServerAddressField.RightToLeft = RightToLeft.No;
            dbServerAddressField.Size = new Size(101, 20);
            dbServerAddressField.TabIndex = 5;
            dbServerAddressField.Text = "127.0.0.1";

            dbServerPortSpinner.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            dbServerPortSpinner.Location = new Point(380, 9);
            dbServerPortSpinner.Margin = new Padding(3, 8, 3, 3);
            dbServerPortSpinner.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            dbServerPortSpinner.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            dbServerPortSpinner.Name = "dbServerPortSpinner";
            dbServerPortSpinner.Size = new Size(101, 20);
            dbServerPortSpinner.TabIndex = 6;
            dbServerPortSpinner.Value = new decimal(new int[] { 3050, 0, 0, 0 });

            usernameField.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            usernameField.Location = new Point(163, 73);
            usernameField.Margin = new Padding(3, 8, 3, 3);
            usernameField.Name = "usernameField";
            usernameField.Size = new Size(101, 20);
            usernameField.TabIndex = 8;
            usernameField.Text = "SYSDBA";

            passwordField.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            passwordField.Location = new Point(380, 73);
            passwordField.Margin = new Padding(3, 8, 3, 3);
            passwordField.Name = "passwordField";
            passwordField.Size = new Size(101, 20);
            passwordField.TabIndex = 9;
            passwordField.Text = "masterkey";
            passwordField.UseSystemPasswordChar = true;

            saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            saveButton.AutoSize = true;
            saveButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            saveButton.BackColor = SystemColors.ControlDark;
            tableLayoutPanel1.SetColumnSpan(saveButton, 4);
            saveButton.DialogResult = DialogResult.OK;
            saveButton.FlatStyle = FlatStyle.Flat;
            saveButton.Location = new Point(4, 124);
            saveButton.Margin = new Padding(3, 15, 3, 3);
            saveButton.Name = "saveButton";
            saveButton.Size = new Size(477, 25);
            saveButton.TabIndex = 10;
            saveButton.Text = "Сохранить параметры";
            saveButton.UseVisualStyleBackColor = false;

            dbPathField.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel1.SetColumnSpan(dbPathField, 3);
            dbPathField.Location = new Point(163, 41);
            dbPathField.Margin = new Padding(3, 8, 3, 3);
            dbPathField.Name = "dbPathField";
            dbPathField.Size = new Size(318, 20);
            dbPathField.TabIndex = 7;
            dbPathField.ButtonClick += new EventHandler(OnButtonClick);

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.FromArgb(102, 102, 102);
            ClientSize = new Size(484, 153);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "DBConnectionParametersForm";
            Text = "Параметры подключения к базе данных";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)dbServerPortSpinner).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
