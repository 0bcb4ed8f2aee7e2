namespace DorvaFen.Core.Forms.Components
{
	partial class ButtonTextBox
	{
		/// <summary> 
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary> 
		/// Обязательный метод для поддержки конструктора - не изменяйте 
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this._button = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _button
			// 
			this._button.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._button.Cursor = System.Windows.Forms.Cursors.Default;
			this._button.Dock = System.Windows.Forms.DockStyle.Right;
			this._button.Location = new System.Drawing.Point(0, 0);
			this._button.Name = "_button";
			this._button.Size = new System.Drawing.Size(35, 23);
			this._button.TabIndex = 0;
			this._button.Text = "...";
			this._button.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this._button.UseCompatibleTextRendering = true;
			this._button.UseVisualStyleBackColor = true;
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button _button;
	}
}
