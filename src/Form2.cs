/*
 * Edits the program's settings in one registry key: the constructor opens or creates the key, then
 * fills each field from it, using defaults for values that are absent. OK checks the two stations
 * through my_marshrut, writes every field back to the same key as strings and sets
 * DialogResult.OK; Cancel sets DialogResult.Cancel and writes nothing. The favorites button
 * appends the region and route to favorites.xml beside the executing assembly. The route is stored
 * as "from - to" and split back on that separator when the form loads.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace rasp
{
	/// <summary>
	/// Settings: region, route, options and sign-in, kept in HKLM\Software\rasp.
	/// </summary>
	public class Form2 : System.Windows.Forms.Form
	{
		RegistryKey key;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private TextBox textBox1;
		private TextBox textBox2;
		private TextBox textBox3;
		private TextBox textBox4;
		private TextBox textBox5;
		private CheckBox checkBox1;
		private CheckBox checkBox2;
		private CheckBox checkBox3;
		private Button button1;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private MainMenu mainMenu1;

		public Form2()
		{
			InitializeComponent();
			key = Registry.LocalMachine.CreateSubKey(@"Software\rasp");
			textBox1.Text = key.GetValue("region", "Москва").ToString();
			string marshrut = key.GetValue("marshrut", "").ToString();
			// A route is split only when "- " appears after its first character. For example, in
			// "Москва - Пушкино" the index is 7, so Remove(6) leaves "Москва" and Substring(9)
			// gives "Пушкино". An empty route, or one without the separator, leaves both station
			// boxes blank.
			if (marshrut.IndexOf("- ") > 0)
			{
				textBox2.Text = marshrut.Remove(marshrut.IndexOf("- ") - 1);
				textBox3.Text = marshrut.Substring(marshrut.LastIndexOf("- ") + 2);
			}
			// Flags are kept as the strings "true" and "false"; any other stored text reads as
			// unchecked.
			checkBox1.Checked = key.GetValue("podrobno", "true").ToString() == "true";
			checkBox2.Checked = key.GetValue("obratno", "true").ToString() == "true";
			checkBox3.Checked = key.GetValue("range", "false").ToString() == "true";
			textBox4.Text = key.GetValue("id", "").ToString();
			textBox5.Text = key.GetValue("pass", "").ToString();
		}

		/// <summary>
		/// Returns the trimmed "from - to" route. If either station is empty or only spaces, it
		/// returns null after a message box, and both callers stop on null.
		/// </summary>
		private string my_marshrut()
		{
			if (textBox2.Text.Trim() == "" || textBox3.Text.Trim() == "")
			{
				MessageBox.Show("Укажите станции отправления и назначения");
				return null;
			}
			return textBox2.Text.Trim() + " - " + textBox3.Text.Trim();
		}

		private void menuItem1_Click(object sender, EventArgs e)
		{
			//OK
			string marshrut = my_marshrut();
			if (marshrut == null)
				return;
			key.SetValue("region", textBox1.Text.Trim());
			key.SetValue("marshrut", marshrut);
			key.SetValue("podrobno", checkBox1.Checked ? "true" : "false");
			key.SetValue("obratno", checkBox2.Checked ? "true" : "false");
			key.SetValue("range", checkBox3.Checked ? "true" : "false");
			key.SetValue("id", textBox4.Text);
			key.SetValue("pass", textBox5.Text);
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, EventArgs e)
		{
			//CANCEL
			this.DialogResult = DialogResult.Cancel;
		}

		private void button1_Click(object sender, EventArgs e)
		{
			//ADD FAV
			string marshrut = my_marshrut();
			if (marshrut == null)
				return;
			string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			DataSet favo = new DataSet();
			favo.ReadXml(path + @"\favorites.xml");
			foreach (DataRow row in favo.Tables["favorites"].Rows)
			{
				// Duplicates are matched on the exact route text only, not on the region.
				if (row["marshrut"].ToString() == marshrut)
					return;
			}
			// Values go in the table's column order: region first, then route.
			favo.Tables["favorites"].Rows.Add(textBox1.Text.Trim(), marshrut);
			// WriteSchema keeps the column definitions in the file for the next ReadXml.
			favo.WriteXml(path + @"\favorites.xml", XmlWriteMode.WriteSchema);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.textBox4 = new System.Windows.Forms.TextBox();
			this.textBox5 = new System.Windows.Forms.TextBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.button1 = new System.Windows.Forms.Button();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Size = new System.Drawing.Size(80, 20);
			this.label1.Text = "Регион";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(86, 3);
			this.textBox1.Size = new System.Drawing.Size(150, 21);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(3, 33);
			this.label2.Size = new System.Drawing.Size(80, 20);
			this.label2.Text = "Откуда";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(86, 30);
			this.textBox2.Size = new System.Drawing.Size(150, 21);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(3, 60);
			this.label3.Size = new System.Drawing.Size(80, 20);
			this.label3.Text = "Куда";
			// 
			// textBox3
			// 
			this.textBox3.Location = new System.Drawing.Point(86, 57);
			this.textBox3.Size = new System.Drawing.Size(150, 21);
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(3, 84);
			this.checkBox1.Size = new System.Drawing.Size(233, 20);
			this.checkBox1.Text = "Подробно (остановки)";
			// 
			// checkBox2
			// 
			this.checkBox2.Location = new System.Drawing.Point(3, 106);
			this.checkBox2.Size = new System.Drawing.Size(233, 20);
			this.checkBox2.Text = "Загружать обратный маршрут";
			// 
			// checkBox3
			// 
			this.checkBox3.Location = new System.Drawing.Point(3, 128);
			this.checkBox3.Size = new System.Drawing.Size(233, 20);
			this.checkBox3.Text = "Диапазон";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(3, 157);
			this.label4.Size = new System.Drawing.Size(80, 20);
			this.label4.Text = "Логин";
			// 
			// textBox4
			// 
			this.textBox4.Location = new System.Drawing.Point(86, 154);
			this.textBox4.Size = new System.Drawing.Size(150, 21);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(3, 184);
			this.label5.Size = new System.Drawing.Size(80, 20);
			this.label5.Text = "Пароль";
			// 
			// textBox5
			// 
			this.textBox5.Location = new System.Drawing.Point(86, 181);
			this.textBox5.PasswordChar = '*';
			this.textBox5.Size = new System.Drawing.Size(150, 21);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(3, 210);
			this.button1.Size = new System.Drawing.Size(233, 24);
			this.button1.Text = "Добавить в избранное";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "OK";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Отмена";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// Form2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBox2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBox3);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.checkBox2);
			this.Controls.Add(this.checkBox3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.textBox4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.textBox5);
			this.Controls.Add(this.button1);
			this.Menu = this.mainMenu1;
			this.Name = "Form2";
			this.Text = "Настройка";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
