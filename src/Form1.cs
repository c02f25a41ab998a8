/*
 * Shows a route's train timetable from XML files stored beside the executable, downloads fresh
 * data from a web service, and keeps the route and options in the registry. The constructor reads
 * the settings, and my_read_file loads a day's file into ds and calls my_load_table, which binds
 * the list and styles its rows. Tapping a train calls my_select to show that train's table, and
 * the right-hand menu item goes back or exits. The download handlers call update and then
 * my_read_response, which share the response field, sort and save each result, then reload the
 * list. The list's event handlers are detached before each reload and reattached by my_load_table,
 * so only one copy stays subscribed.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ComponentModel;
using Microsoft.Win32;
using BeeMobile;
using rasp.dll;

namespace rasp
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Route text in the form "A - B", split at "- " by update and the download and reverse
		/// handlers; it also names the folder under the executable's directory that holds the
		/// route's XML files.
		/// </summary>
		string marshrut;
		string podrobno;
		/// <summary>
		/// Held as the string "true" or "false" and read with Convert.ToBoolean; when true,
		/// downloads also fetch the reversed route.
		/// </summary>
		string obratno;
		string name_base;
		string range;
		/// <summary>
		/// Current schedule shared by all views: table "poezda" lists the trains, and my_select
		/// opens a per-train table named "N_" plus the row's n_poezda value.
		/// </summary>
		DataSet ds = new DataSet();
		/// <summary>
		/// Row selected in the train list, saved by my_select and restored by my_load_table(false)
		/// when going back from a train's detail.
		/// </summary>
		int sel_index;
		/// <summary>
		/// Writable HKLM\Software\rasp key; the settings handler reads all five values again from
		/// it after the dialog returns OK.
		/// </summary>
		RegistryKey key;
		/// <summary>
		/// used for reading data from the web
		/// </summary>
		HttpWebResponse response;
		private IContainer components;
		private Label label1;
		private ProgressBar progressBar1;
		private TouchList touchList1;
		private MenuItem menuItem8;
		private MenuItem menuItem9;
		private MenuItem menuItem10;
		private MenuItem menuItem11;
		private MenuItem menuItem12;
		private MenuItem menuItem13;
		private MenuItem menuItem14;
		private MenuItem menuItem15;
		private MenuItem menuItem16;
		private MenuItem menuItem5;
		private MenuItem menuItem6;
		private MenuItem menuItem7;
		private MenuItem menuItem4;
		private MenuItem menuItem18;
		private MenuItem menuItem17;
		private MenuItem menuItem20;
		private MenuItem menuItem19;
		private MenuItem menuItem3;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private MainMenu mainMenu1;
		private MainMenu mainMenu2;
		private MenuItem menuItem21;

		public Form1()
		{
			InitializeComponent();
			// Labels the day items with actual dates, using the second entry of the current
			// culture's standard format list.
			menuItem9.Text = "На " + DateTime.Today.AddDays(1).GetDateTimeFormats()[1];
			menuItem10.Text = "На " + DateTime.Today.AddDays(2).GetDateTimeFormats()[1];
			menuItem11.Text = "На " + DateTime.Today.AddDays(3).GetDateTimeFormats()[1];
			menuItem12.Text = "На " + DateTime.Today.AddDays(4).GetDateTimeFormats()[1];
			menuItem13.Text = "На " + DateTime.Today.AddDays(5).GetDateTimeFormats()[1];
			menuItem14.Text = "На " + DateTime.Today.AddDays(6).GetDateTimeFormats()[1];
			
			DataSet favo = new DataSet();
			
			string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// Creates an empty favorites table with its schema written in, so the favorites view
			// can read the file before anything has been saved.
			if (!File.Exists(path + "\\favorites.xml"))
			{
				favo.Tables.Add("favorites");
				favo.Tables["favorites"].Columns.Add("region");
				favo.Tables["favorites"].Columns.Add("marshrut");
				favo.WriteXml(path + "\\favorites.xml", System.Data.XmlWriteMode.WriteSchema);
			}
			
			// GetValue returns null for a missing name, so each ToString below throws; the catch
			// then stores and uses a default.
			key = Registry.LocalMachine.OpenSubKey(@"Software\rasp", true);
			if (key == null) 
			{
					key = Registry.LocalMachine.CreateSubKey(@"Software\rasp");
			}
			try
			{
				name_base = key.GetValue("region").ToString();
			} 
			catch 
			{
				key.SetValue("region", "Москва");
				name_base = "Москва";
			}
			
			try
			{
				podrobno = key.GetValue("podrobno").ToString();
			}
			catch
			{
				key.SetValue("podrobno", "true");
				podrobno = "true";
			}
			try
			{
				range = key.GetValue("range").ToString();
			}
			catch
			{
				key.SetValue("range", "false");
				range = "false";
			}
			try
			{
				obratno = key.GetValue("obratno").ToString();
			}
			catch
			{
				key.SetValue("obratno", "true");
				obratno = "true";
			}
			try
			{
				marshrut = key.GetValue("marshrut").ToString();
			}	
			catch
			{
				key.SetValue("marshrut", "");
				marshrut = "";
			}
			// With no route chosen, the show, refresh and reverse menus stay disabled until the
			// settings dialog supplies one.
			if (marshrut != "")
			{
				my_read_file(0, true); 
			}
			else
			{
				menuItem4.Enabled = false;
				menuItem5.Enabled = false;
				menuItem18.Enabled = false;
			}
		}
		/// <summary>
		/// Loads the schedule for today plus day into ds. The value 120 marks the general schedule,
		/// and first allows falling back to Общее.xml when no dated file exists. If nothing is
		/// found, it returns with ds empty and the list handlers not reattached. Otherwise it
		/// deletes dated files older than today and calls my_load_table(true).
		/// </summary>
		private void my_read_file (int day, bool first)
		{			
			label1.Text = marshrut;
			DateTime date = DateTime.Today.AddDays(day);
			string data = date.ToString("dd.MM.yyyy");
			string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// Any day other than 120 puts the date in the title; the download and reverse handlers
			// later parse the title back to decide what to fetch.
			if (!day.Equals(120))
			{
				this.Text = "Rasp - " + data;
			}
			else
			{
				this.Text = "Rasp - Общее";
			}
			touchList1.NoDataText = "Нет данных!!";
			touchList1.ForceRefresh();
			// Clears the tables of the previous route or day so ReadXml does not merge into them.
			ds.Reset();
			
			// For day 1 the file name is tomorrow's date in dd.MM.yyyy plus ".xml", inside the
			// route folder.
			if (!File.Exists(path + "\\" + marshrut + "\\" + data + ".xml"))
			{
				if (File.Exists(path + "\\" + marshrut + "\\Общее.xml") && first != false)
				{
					this.Text = "Rasp - Общее";
					touchList1.NoDataText = "Загрузка файла";
					touchList1.ReloadData();
					ds.ReadXml(path + "\\" + marshrut + "\\Общее.xml");   
				}
				else
				{
					return;
				}
			}
			else
			{
				touchList1.NoDataText = "Загрузка файла";
				touchList1.ReloadData();
				ds.ReadXml(path + "\\" + marshrut + "\\" + data + ".xml");   
			}
			
			// Every other .xml file in the route folder is expected to have a dd.MM.yyyy name;
			// files whose date is before today are removed.
			string[] filePaths = Directory.GetFiles(path + "\\" + marshrut, "*.xml");
			for (int i = 0; i < filePaths.Length; i++ )
			{
					if (!filePaths[i].Contains("Общее") && !filePaths[i].Contains("ОБЩЕЕ"))
					{
						if (DateTime.ParseExact(Path.GetFileNameWithoutExtension(filePaths[i]),"dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture) < DateTime.Now.Date)
						{
							File.Delete(filePaths[i]);
						}
					}
				
			}
			my_load_table(true);
		}
		/// <summary>
		/// With first set, binds the list to poezda and preselects the first train not yet
		/// departed. Otherwise it animates back to poezda and keeps sel_index. Then it styles rows,
		/// sets the selection before reattaching handlers so that this selection does not open a
		/// detail, and marks list mode in the right menu.
		/// </summary>
		private void my_load_table (bool first)
		{
			if (first && ds.Tables.Count > 0)
            {

                touchList1.DataSource = ds.Tables["poezda"];

                int i = 0;

                // Times parse as today's date at that time. With rows 06:10, 07:30 and 09:00 at
                // 08:00, i stops at 2; if all have departed, i equals the row count.
                while (ds.Tables["poezda"].Rows.Count > i && DateTime.ParseExact(ds.Tables["poezda"].Rows[i].ItemArray[0].ToString(), "HH:mm", CultureInfo.InvariantCulture) < DateTime.Now)
                    i++;

                sel_index = i;
            }
            else if (ds.Tables.Count > 0)
            {
                touchList1.ReloadData(AnimationDirection.Right, ds.Tables["poezda"]);
            }

            if (ds.Tables.Count > 0)
            {
                touchList1.SelectedIndex = sel_index;

                touchList1.Rows.Add(new Row());
                touchList1.Rows.RemoveAt(touchList1.Rows.Count - 1);
                string days = "";
                string days_weekend = "";
                try
                {
                    // Builds comma-terminated index lists: rows whose sp is "1" get row style 2
                    // ("sputnik"), and rows with one of the three weekend day texts get style 3
                    // ("weekend").
                    for (int ii = 0; ii < ds.Tables["poezda"].Rows.Count; ii++)
                    {
                        if (ds.Tables["poezda"].Rows[ii]["sp"].ToString().Equals("1"))
                        {
                            days += ii.ToString() + ",";
                        }
                        switch (ds.Tables["poezda"].Rows[ii]["day"].ToString())
                        {
                            case "по выходным":
                                days_weekend += ii.ToString() + ",";
                                break;
                            case "по субботам":
                                days_weekend += ii.ToString() + ",";
                                break;
                            case "по воскресеньям":
                                days_weekend += ii.ToString() + ",";
                                break;
                            default:
                                break;
                        }

                    }
                }
                catch { }

                // With days "0,3," rows 0 and 3 are styled, and each pass drops the text up to the
                // first comma. The weekend pass runs second, so a row in both lists ends with
                // style 3.
                while (days != "")
                {
                    touchList1.Rows[Convert.ToInt32(days.Substring(0, days.IndexOf(",")))].NormalRowStyle = 2;
                    touchList1.Rows[Convert.ToInt32(days.Substring(0, days.IndexOf(",")))].SelectedRowStyle = 2;
                    days = days.Substring(days.IndexOf(",") + 1);
                }

                while (days_weekend != "")
                {
                    touchList1.Rows[Convert.ToInt32(days_weekend.Substring(0, days_weekend.IndexOf(",")))].NormalRowStyle = 3;
                    touchList1.Rows[Convert.ToInt32(days_weekend.Substring(0, days_weekend.IndexOf(",")))].SelectedRowStyle = 3;
                    days_weekend = days_weekend.Substring(days_weekend.IndexOf(",") + 1);
                }
            }
            // Each caller removes these handlers first, which keeps a single subscription; removal
            // with a new delegate works because delegates with the same target and method compare
            // equal.
            touchList1.SelectedItemPressed += new EventHandler(touchList1_SelectedItemPressed);
            touchList1.SelectedIndexChanged += new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
            touchList1.EnterKeyPressed += new EventHandler(touchList1_EnterKeyPressed);
            touchList1.ForceRefresh();
            touchList1.Enabled = true;
            // The right menu text acts as the mode flag that menuItem2_Click checks: "Выход" means
            // the train list is showing.
            mainMenu1.MenuItems[1].Text = "Выход";
		}
		/// <summary>
		/// Opens the selected train's "N_" table. The selection-changed handler also calls this, so
		/// simply moving the cursor opens a train. The handlers are detached so that the reset to
		/// row 0 in the detail does not open it again. Any exception, such as a missing table, is
		/// swallowed.
		/// </summary>
		private void my_select()
		{
			try
			{
				sel_index = touchList1.SelectedIndex;
				string n_poezda = ds.Tables["poezda"].Rows[touchList1.SelectedIndex]["n_poezda"].ToString();
				touchList1.ReloadData(AnimationDirection.Left, ds.Tables["N_" + n_poezda]);
				touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
				touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
				touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
				touchList1.SelectedIndex = 0;
				touchList1.ForceRefresh();
				mainMenu1.MenuItems[1].Text = "Назад";
			}
			catch { }
		}
		/// <summary>
		/// In list mode this closes the form; otherwise it returns from a train detail or the
		/// favorites view. The favorites handlers are removed even if they were never attached,
		/// which has no effect.
		/// </summary>
		private void menuItem2_Click(object sender, EventArgs e)
		{
			//BACK
			if (mainMenu1.MenuItems[1].Text == "Выход")
			{
				// EXIT
				this.Close();
			}
			else
			{
				touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged_fav);
				touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed_fav);
				touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed_fav);

				label1.Text = marshrut;
				menuItem1.Enabled = true;
				touchList1.Rows.Clear();
				// Rebinds poezda without recomputing the selection, so the train opened last stays
				// selected.
				my_load_table(false);
			}
		}

		private void touchList1_SelectedItemPressed(object sender, EventArgs e)
		{
			my_select();
		}

		private void touchList1_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs args)
		{
			my_select();
		}

		private void touchList1_EnterKeyPressed(object sender, EventArgs e)
		{
			my_select();
		}

		/// <summary>
		/// Reloads only when the route is non-empty; the menus are enabled here but never disabled
		/// again.
		/// </summary>
		private void menuItem3_Click(object sender, EventArgs e)
		{
			//SETTINGS
			Form2 form2 = new Form2();
			if (form2.ShowDialog() == DialogResult.OK)
			{
				touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
				touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
				touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);

				marshrut = key.GetValue("marshrut").ToString();
				name_base = key.GetValue("region").ToString();
				podrobno = key.GetValue("podrobno").ToString();
				obratno = key.GetValue("obratno").ToString();
				range = key.GetValue("range").ToString();
				label1.Text = marshrut;

				if (marshrut != "")
				{
					my_read_file(0, true);

					menuItem4.Enabled = true;
					menuItem5.Enabled = true;
					menuItem18.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Pads or truncates the key bytes to 24 and the IV bytes to 8 with zeros to meet TripleDES
		/// sizes, then encrypts with CBC and PKCS7. It returns lowercase hex with two digits per
		/// byte, so byte 0x0A becomes "0a".
		/// </summary>
		private static string EncryptIt(string s)
		{
			byte[] key = Encoding.UTF8.GetBytes("ENCRYPTION_KEY_012345678");
			byte[] IV = Encoding.UTF8.GetBytes("ENC_IV");
			byte[] data = Encoding.UTF8.GetBytes(s);
			byte[] result = new Byte[0];
			Array.Resize(ref key, 24);
			Array.Resize(ref IV, 8);
			TripleDES des = TripleDES.Create();
			des.IV = IV;
			des.Key = key;
			des.Mode = CipherMode.CBC;
			des.Padding = PaddingMode.PKCS7;
			ICryptoTransform cryptTransform = des.CreateEncryptor();
			result = cryptTransform.TransformFinalBlock(data, 0, data.Length);
			StringBuilder hex = new StringBuilder(result.Length * 2);
			foreach (byte b in result)
				hex.Append(b.ToString("x").PadLeft(2, '0'));
			return hex.ToString();
		}

		/// <summary>
		/// Hashes the text's bytes in the system default encoding and returns 32 uppercase hex
		/// characters, two per byte.
		/// </summary>
		public string MD5Hash(string instr)
		{
			string hash = String.Empty;

				byte[] hashData = new MD5CryptoServiceProvider().ComputeHash(Encoding.Default.GetBytes(instr));
				foreach (byte b in hashData)
				{
					hash += b.ToString("X2");
				}

				return hash;

			
		}

		/// <summary>
		/// Sends the route, options and credentials as one encrypted query parameter, leaving the
		/// reply in response. It returns false after showing a message when the request fails. An
		/// empty day asks for the general schedule. The route must contain "- ".
		/// </summary>
		public bool update(string day)
		{
            DeviceInfo deviceInfo = new DeviceInfo();
			string imei = deviceInfo.SerialNumber;
			string id = key.GetValue("id").ToString();
			string pass = MD5Hash(key.GetValue("pass").ToString());
			    // For "A - B": IndexOf("- ") is 2, so Remove(1, 4) leaves "A"; the Substring below
			    // starts at 4 and gives "B".
			    string	st_otpravl = marshrut.Remove(marshrut.IndexOf("- ")-1, marshrut.Length - marshrut.IndexOf("- ") + 1);
				string st_naznach = marshrut.Substring(marshrut.LastIndexOf("- ") + 2);
				string str1 = "";
				if (day.Equals(""))
				{
					str1 = "&date=" + "&st_naznach=" + st_naznach + "&st_otpravl=" + st_otpravl + "&podrobno=" + podrobno + "&pass=" + pass + "&id=" + id + "&imei=" + imei + "&database=" + name_base + "&range=" + range;
				}
				else
				{
					 str1 = "&date=" + day + "&st_naznach=" + st_naznach + "&st_otpravl=" + st_otpravl + "&podrobno=" + podrobno + "&pass=" + pass + "&id=" + id + "&imei=" + imei + "&database=" + name_base + "&range=" + range;
				}
				str1 = EncryptIt(str1);
				str1 = str1.Replace("+", "%2B");
				HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("http://timetable.example/0.7.php?1=" + str1);
				request.ContentType = "text/xml;charset=\"utf-8\"";
				try
				{
					response = (HttpWebResponse)request.GetResponse();
				}
				catch
				{
					MessageBox.Show("Ресурс недоступен");
					return false;
				}
				return true;
		}

		/// <summary>
		/// Each day item shows today plus its offset; passing false means no fallback to the
		/// general file when that day's file is missing.
		/// </summary>
		private void menuItem8_Click(object sender, EventArgs e)
		{
			//Today
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			my_read_file(0, false);
		}

		private void menuItem9_Click(object sender, EventArgs e)
		{
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			my_read_file(1, false);
		}

		private void menuItem10_Click(object sender, EventArgs e)
		{
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			my_read_file(2, false);
		}

		private void menuItem11_Click(object sender, EventArgs e)
		{
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			my_read_file(3, false);
		}

		private void menuItem12_Click(object sender, EventArgs e)
		{
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			my_read_file(4, false);
		}

		private void menuItem13_Click(object sender, EventArgs e)
		{
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			my_read_file(5, false);
		}

		private void menuItem14_Click(object sender, EventArgs e)
		{
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			my_read_file(6, false);
		}

		/// <summary>
		/// Offset 120 with first set always reaches the general file, unless a dated file for that
		/// far-off day exists.
		/// </summary>
		private void menuItem16_Click(object sender, EventArgs e)
		{
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			my_read_file(120, true);
		}

		/// <summary>
		/// Downloads the day shown in the title, or the general schedule when the title says Общее,
		/// and saves it under the same name. If obratno is set, it also fetches and saves the
		/// reverse route, then shows the forward data.
		/// </summary>
		private void menuItem6_Click(object sender, EventArgs e) // Download function
		{
			//DOWN
			//one marshrut
			string par = this.Text.Replace("Rasp - ", "");
            bool updated;
			if (par == "Общее")
			{
				updated = update("");
			}
			else
			{
                updated = update(par);
			}
            if (!updated)
                return;
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			touchList1.NoDataText = "Загрузка данных...";
			ds.Reset();
			touchList1.ReloadData();
			my_read_response(ds);
			// my_load_table is skipped on this path, so the handlers it would attach are
			// reattached here.
			if (ds.Tables.Count == 0)
			{
				touchList1.NoDataText = "Ошибка данных";
				touchList1.ReloadData();
				touchList1.SelectedItemPressed += new EventHandler(touchList1_SelectedItemPressed);
				touchList1.SelectedIndexChanged += new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
				touchList1.EnterKeyPressed += new EventHandler(touchList1_EnterKeyPressed);
				return;
			}

			
			//Sorted
			DataView dataView = new DataView(ds.Tables["poezda"]);
			// DataView.ToTable keeps the source table name, so "poezda" is replaced by a copy
			// sorted by the T_otpr text.
			dataView.Sort = "T_otpr";
			ds.Tables.Remove("poezda");
			ds.Tables.Add(dataView.ToTable());
			string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			if (!Directory.Exists(path + "\\" + marshrut)) // test exists marshrut
			{
				Directory.CreateDirectory(path + "\\" + marshrut);
			}
			ds.WriteXml(path + "\\" + marshrut + "\\" + par + ".xml");
			// update and the folder path both read marshrut, so it is swapped to the reverse route
			// for this fetch and restored below.
			if (Convert.ToBoolean(obratno))
			{
				progressBar1.Visible = true;
				progressBar1.Value = 50;
				string st_otpravl = marshrut.Remove(marshrut.IndexOf("- ") - 1, marshrut.Length - marshrut.IndexOf("- ") + 1);
				string st_naznach = marshrut.Substring(marshrut.LastIndexOf("- ") + 2);
				marshrut = st_naznach + " - " + st_otpravl;
				if (par == "Общее")
				{
					updated = update("");
				}
				else
				{
                    updated = update(par);
				}
				DataSet dataSet = new DataSet();
                // When the request fails, response still holds the closed reply of the first
                // fetch, so reading is skipped and dataSet stays empty.
                if (updated)
                    my_read_response(dataSet);
                if (dataSet.Tables.Count > 0)
                {
                    dataView.Table = dataSet.Tables["poezda"];
                    dataView.Sort = "T_otpr";
                    dataSet.Tables.Remove("poezda");
                    dataSet.Tables.Add(dataView.ToTable());
                    if (!Directory.Exists(path + "\\" + marshrut))
                    {
                        Directory.CreateDirectory(path + "\\" + marshrut);
                    }
                    dataSet.WriteXml(path + "\\" + marshrut + "\\" + par + ".xml");
                }
				dataSet.Reset();

				marshrut = st_otpravl + " - " + st_naznach;
				progressBar1.Value = 100;
				progressBar1.Visible = false;

			}
			my_load_table(true);
		}

		/// <summary>
		/// XmlReadMode.Auto infers the tables from the reply; a failed parse resets the set, so
		/// callers treat Tables.Count == 0 as failure.
		/// </summary>
		private void my_read_response(DataSet set)
		{
			// a reply that is not a data set leaves it empty
			try
			{
				set.ReadXml(response.GetResponseStream(), XmlReadMode.Auto);
			}
			catch
			{
				set.Reset();
			}
			response.Close();
		}

		/// <summary>
		/// Downloads seven days starting today for the route, and if obratno is set, seven more for
		/// the reverse route. Either way the bar advances to 98, since 7 × 14 = 7 × 14 with two
		/// passes at 7. A failed request stops the rest of that pass. Only today's data is copied
		/// into ds for display.
		/// </summary>
		private void menuItem7_Click(object sender, EventArgs e)
		{
            //FULL DOWN
            DataSet data = new DataSet();
			DataView view = new DataView();
			string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// Begin OFF
			
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			
			data.Tables.Add("table");
			int base_progress;
			if (Convert.ToBoolean(obratno))
			{
				base_progress = 7;
			}
			else
			{
				base_progress = 14;
			}
			touchList1.NoDataText = "Загрузка данных...";
			// Binding to an empty table clears the old schedule from view while downloading.
			touchList1.DataSource = data.Tables[0];
			
			data.Reset();
			touchList1.ForceRefresh();
			progressBar1.Visible = true;
			progressBar1.Value = 0;
			for (int day_count = 0; day_count <= 6; day_count++)
			{
				data.Reset();
                if (!update(DateTime.Today.AddDays(day_count).ToString("dd.MM.yyyy")))
                    break;
				my_read_response(data);
				if (data.Tables.Count > 0)
				{
					
					view.Table = data.Tables["poezda"];
					view.Sort = "T_otpr";
					data.Tables.Remove("poezda");
					data.Tables.Add(view.ToTable());
					if (!Directory.Exists(path + "\\" + marshrut)) // test exists marshrut
					{
						Directory.CreateDirectory(path + "\\" + marshrut);
					}
					data.WriteXml(path + "\\" + marshrut + "\\" + DateTime.Today.AddDays(day_count).ToString("dd.MM.yyyy") + ".xml");
					// When today's fetch fails, ds keeps whatever it held before and the title is
					// unchanged.
					if (day_count == 0)
					{
						this.Text = "Rasp - " + DateTime.Today.ToString("dd.MM.yyyy");
						ds = data.Copy();
					}				
				}
				progressBar1.Value += base_progress;
			}
			// The same loop for the reverse route, with marshrut swapped so that requests and file
			// paths use the reversed names.
			if (Convert.ToBoolean(obratno))
			{
				string st_otpravl = marshrut.Remove(marshrut.IndexOf("- ") - 1, marshrut.Length - marshrut.IndexOf("- ") + 1);
				string st_naznach = marshrut.Substring(marshrut.LastIndexOf("- ") + 2);
				marshrut = st_naznach + " - " + st_otpravl;
				for (int day_count = 0; day_count <= 6; day_count++)
				{
					data.Reset();
					if (!update(DateTime.Today.AddDays(day_count).ToString("dd.MM.yyyy")))
						break;
					my_read_response(data);
					if (data.Tables.Count > 0)
					{
						view.Table = data.Tables["poezda"];
						view.Sort = "T_otpr";
						data.Tables.Remove("poezda");
						data.Tables.Add(view.ToTable());
						if (!Directory.Exists(path + "\\" + marshrut)) // test exists marshrut
						{
							Directory.CreateDirectory(path + "\\" + marshrut);
						}
						data.WriteXml(path + "\\" + marshrut + "\\" + DateTime.Today.AddDays(day_count).ToString("dd.MM.yyyy") + ".xml");
					}
					progressBar1.Value += base_progress;
				}
				//REVERT
				marshrut = st_otpravl + " - " + st_naznach;
			}
			data.Reset();
			progressBar1.Visible = false;
			my_load_table(true);
		}

		/// <summary>
		/// Swaps the route direction in memory only, then reloads the day shown in the title. A
		/// title three days ahead gives Days = 3. A title of Общее uses 120 with fallback.
		/// </summary>
		private void menuItem18_Click(object sender, EventArgs e)
		{
			//REVERT
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			string st_otpravl = marshrut.Remove(marshrut.IndexOf("- ") - 1, marshrut.Length - marshrut.IndexOf("- ") + 1);
			string st_naznach = marshrut.Substring(marshrut.LastIndexOf("- ") + 2);
			marshrut = st_naznach + " - " + st_otpravl;
			if (!this.Text.Equals("Rasp - Общее"))
			{
				int day = DateTime.ParseExact(this.Text.Replace("Rasp - ", ""), "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture).Subtract(DateTime.Today).Days;
				my_read_file(day, false);
			}
			else
			{
				my_read_file(120, true);
			}
		}

		/// <summary>
		/// Shows the saved favorites and switches the list to the _fav handlers. SelectedIndex is
		/// set before they are attached so that it does not pick a favorite. The right menu becomes
		/// "Назад", so menuItem2_Click takes the back path.
		/// </summary>
		private void menuItem20_Click(object sender, EventArgs e)
		{
			//OPEN FAV WINDOW
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed);
			label1.Text = "Избранное";
			menuItem1.Enabled = false;
			menuItem2.Text = "Назад";
			touchList1.NoDataText = "Нет данных!!";
			string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			DataSet favo = new DataSet();
			favo.ReadXml(path + @"\favorites.xml");
			touchList1.ReloadData(AnimationDirection.Left, favo.Tables["favorites"]);
			touchList1.SelectedIndex = 0;
			touchList1.SelectedIndexChanged += new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged_fav);
			touchList1.SelectedItemPressed += new EventHandler(touchList1_SelectedItemPressed_fav);
			touchList1.EnterKeyPressed += new EventHandler(touchList1_EnterKeyPressed_fav);
		}

		private void touchList1_SelectedIndexChanged_fav(object sender, EventArgs e)
		{
			my_select_fav();
		}

		private void touchList1_SelectedItemPressed_fav(object sender, EventArgs e)
		{
			my_select_fav();
		}

		private void touchList1_EnterKeyPressed_fav(object sender, EventArgs e)
		{
			my_select_fav();
		}
		/// <summary>
		/// Because selection-changed also calls this, moving the cursor picks a favorite. Only the
		/// row's marshrut text is taken, and it is not written to the registry. Today's schedule
		/// for it is then loaded.
		/// </summary>
		private void my_select_fav()
		{
			// Select FAV INDEX => MAIN
			touchList1.SelectedIndexChanged -= new SelectedIndexChangedEventHandler(touchList1_SelectedIndexChanged_fav);
			touchList1.SelectedItemPressed -= new EventHandler(touchList1_SelectedItemPressed_fav);
			touchList1.EnterKeyPressed -= new EventHandler(touchList1_EnterKeyPressed_fav);
			marshrut = ((RowItemText)touchList1.Rows[touchList1.SelectedIndex].Items["marshrut"]).Text;
			touchList1.Rows.Clear();
			touchList1.ForceRefresh();
			menuItem1.Enabled = true;
			menuItem2.Text = "Выход";
			
			my_read_file(0, true);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// RowStyles are added as NormalRow, SelectedRow, sputnik and weekend, giving indices 0 to
		/// 3; my_load_table's styles 2 and 3 rely on this order, and the items bind by
		/// DisplayMember to the poezda, train and favorites columns.
		/// </summary>
		private void InitializeComponent()
		{
			BeeMobile.RowStyle rowStyle1 = new BeeMobile.RowStyle();
			BeeMobile.ItemStyleText itemStyleText1 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText2 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText3 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText4 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText5 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText6 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText7 = new BeeMobile.ItemStyleText();
			BeeMobile.RowStyle rowStyle2 = new BeeMobile.RowStyle();
			BeeMobile.ItemStyleText itemStyleText8 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText9 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText10 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText11 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText12 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText13 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText14 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText15 = new BeeMobile.ItemStyleText();
			BeeMobile.RowStyle rowStyle3 = new BeeMobile.RowStyle();
			BeeMobile.ItemStyleText itemStyleText16 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText17 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText18 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText19 = new BeeMobile.ItemStyleText();
			BeeMobile.RowStyle rowStyle4 = new BeeMobile.RowStyle();
			BeeMobile.ItemStyleText itemStyleText20 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText21 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText22 = new BeeMobile.ItemStyleText();
			BeeMobile.ItemStyleText itemStyleText23 = new BeeMobile.ItemStyleText();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.label1 = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.touchList1 = new BeeMobile.TouchList();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mainMenu2 = new System.Windows.Forms.MainMenu();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 17);
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBar1
			// 
			this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progressBar1.Location = new System.Drawing.Point(0, 248);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(240, 20);
			this.progressBar1.Visible = false;
			// 
			// touchList1
			// 
			this.touchList1.AllRowsCount = 0;
			this.touchList1.CursorGradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.touchList1.CursorGradientBackground.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.touchList1.CursorGradientBackground.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.touchList1.CursorGradientBackground.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.touchList1.CursorRadius = 6;
			this.touchList1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.touchList1.Enabled = false;
			this.touchList1.Location = new System.Drawing.Point(0, 17);
			this.touchList1.MouseMoveTimeThresholdQVGA = 330;
			this.touchList1.MouseMoveTimeThresholdVGA = 280;
			this.touchList1.Name = "touchList1";
			this.touchList1.NoDataText = "Нет данных!!";
			itemStyleText1.Alignment = BeeMobile.Alignment.Left;
			itemStyleText1.DataType = BeeMobile.RowItemType.Text;
			itemStyleText1.DisplayMember = "T_otpr";
			itemStyleText1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			itemStyleText1.Name = "T_otpr";
			itemStyleText2.Alignment = BeeMobile.Alignment.Center;
			itemStyleText2.DataType = BeeMobile.RowItemType.Text;
			itemStyleText2.DisplayMember = "day";
			itemStyleText2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText2.Name = "day";
			itemStyleText3.Alignment = BeeMobile.Alignment.Right;
			itemStyleText3.DataType = BeeMobile.RowItemType.Text;
			itemStyleText3.DisplayMember = "T_pr";
			itemStyleText3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText3.Name = "T_pr";
			itemStyleText4.Alignment = BeeMobile.Alignment.Left|BeeMobile.Alignment.Right;
			itemStyleText4.DataType = BeeMobile.RowItemType.Text;
			itemStyleText4.DisplayMember = "St";
			itemStyleText4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			itemStyleText4.ForeColor = System.Drawing.SystemColors.ControlDark;
			itemStyleText4.Name = "St";
			itemStyleText5.Alignment = BeeMobile.Alignment.Left;
			itemStyleText5.DataType = BeeMobile.RowItemType.Text;
			itemStyleText5.DisplayMember = "st";
			itemStyleText5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText5.Name = "st";
			itemStyleText6.Alignment = BeeMobile.Alignment.Right;
			itemStyleText6.DataType = BeeMobile.RowItemType.Text;
			itemStyleText6.DisplayMember = "t_otpr";
			itemStyleText6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText6.Name = "t_otpr";
			itemStyleText6.TextWrapEnabled = false;
			itemStyleText7.Alignment = BeeMobile.Alignment.Left;
			itemStyleText7.DataType = BeeMobile.RowItemType.Text;
			itemStyleText7.DisplayMember = "marshrut";
			itemStyleText7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText7.Name = "marshrut";
			rowStyle1.ItemStyles.Add(itemStyleText1);
			rowStyle1.ItemStyles.Add(itemStyleText2);
			rowStyle1.ItemStyles.Add(itemStyleText3);
			rowStyle1.ItemStyles.Add(itemStyleText4);
			rowStyle1.ItemStyles.Add(itemStyleText5);
			rowStyle1.ItemStyles.Add(itemStyleText6);
			rowStyle1.ItemStyles.Add(itemStyleText7);
			rowStyle1.Name = "NormalRow";
			itemStyleText8.Alignment = BeeMobile.Alignment.Left;
			itemStyleText8.DataType = BeeMobile.RowItemType.Text;
			itemStyleText8.DisplayMember = "T_otpr";
			itemStyleText8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			itemStyleText8.Name = "T_otpr";
			itemStyleText9.Alignment = BeeMobile.Alignment.Center;
			itemStyleText9.DataType = BeeMobile.RowItemType.Text;
			itemStyleText9.DisplayMember = "day";
			itemStyleText9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText9.Name = "day";
			itemStyleText10.Alignment = BeeMobile.Alignment.Right;
			itemStyleText10.DataType = BeeMobile.RowItemType.Text;
			itemStyleText10.DisplayMember = "T_pr";
			itemStyleText10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText10.Name = "T_pr";
			itemStyleText11.Alignment = BeeMobile.Alignment.Left|BeeMobile.Alignment.Right;
			itemStyleText11.DataType = BeeMobile.RowItemType.Text;
			itemStyleText11.DisplayMember = "St";
			itemStyleText11.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			itemStyleText11.ForeColor = System.Drawing.SystemColors.ControlDark;
			itemStyleText11.Name = "St";
			itemStyleText12.Alignment = BeeMobile.Alignment.Left;
			itemStyleText12.DataType = BeeMobile.RowItemType.Text;
			itemStyleText12.DisplayMember = "st";
			itemStyleText12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText12.Name = "st";
			itemStyleText13.Alignment = BeeMobile.Alignment.Right;
			itemStyleText13.DataType = BeeMobile.RowItemType.Text;
			itemStyleText13.DisplayMember = "t_otpr";
			itemStyleText13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText13.Name = "t_otpr";
			itemStyleText14.Alignment = BeeMobile.Alignment.Left;
			itemStyleText14.DataType = BeeMobile.RowItemType.Text;
			itemStyleText14.DisplayMember = "marshrut";
			itemStyleText14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText14.Name = "marshrut";
			itemStyleText15.Alignment = BeeMobile.Alignment.Right;
			itemStyleText15.DataType = BeeMobile.RowItemType.Text;
			itemStyleText15.DisplayMember = "region";
			itemStyleText15.Font = new System.Drawing.Font("Microsoft Sans Serif", 1F);
			itemStyleText15.ForeColor = System.Drawing.Color.Transparent;
			itemStyleText15.Name = "region";
			rowStyle2.ItemStyles.Add(itemStyleText8);
			rowStyle2.ItemStyles.Add(itemStyleText9);
			rowStyle2.ItemStyles.Add(itemStyleText10);
			rowStyle2.ItemStyles.Add(itemStyleText11);
			rowStyle2.ItemStyles.Add(itemStyleText12);
			rowStyle2.ItemStyles.Add(itemStyleText13);
			rowStyle2.ItemStyles.Add(itemStyleText14);
			rowStyle2.ItemStyles.Add(itemStyleText15);
			rowStyle2.Name = "SelectedRow";
			itemStyleText16.Alignment = BeeMobile.Alignment.Left;
			itemStyleText16.DataType = BeeMobile.RowItemType.Text;
			itemStyleText16.DisplayMember = "T_otpr";
			itemStyleText16.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			itemStyleText16.ForeColor = System.Drawing.Color.DarkOrange;
			itemStyleText16.Name = "T_otpr";
			itemStyleText17.Alignment = BeeMobile.Alignment.Center;
			itemStyleText17.DataType = BeeMobile.RowItemType.Text;
			itemStyleText17.DisplayMember = "day";
			itemStyleText17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText17.ForeColor = System.Drawing.Color.DarkOrange;
			itemStyleText17.Name = "day";
			itemStyleText18.Alignment = BeeMobile.Alignment.Left|BeeMobile.Alignment.Right;
			itemStyleText18.DataType = BeeMobile.RowItemType.Text;
			itemStyleText18.DisplayMember = "St";
			itemStyleText18.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			itemStyleText18.ForeColor = System.Drawing.Color.Orange;
			itemStyleText18.Name = "St";
			itemStyleText19.Alignment = BeeMobile.Alignment.Right;
			itemStyleText19.DataType = BeeMobile.RowItemType.Text;
			itemStyleText19.DisplayMember = "T_pr";
			itemStyleText19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText19.ForeColor = System.Drawing.Color.DarkOrange;
			itemStyleText19.Name = "T_pr";
			rowStyle3.ItemStyles.Add(itemStyleText16);
			rowStyle3.ItemStyles.Add(itemStyleText17);
			rowStyle3.ItemStyles.Add(itemStyleText18);
			rowStyle3.ItemStyles.Add(itemStyleText19);
			rowStyle3.Name = "sputnik";
			itemStyleText20.Alignment = BeeMobile.Alignment.Left;
			itemStyleText20.DataType = BeeMobile.RowItemType.Text;
			itemStyleText20.DisplayMember = "T_otpr";
			itemStyleText20.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			itemStyleText20.Name = "T_otpr";
			itemStyleText21.Alignment = BeeMobile.Alignment.Center;
			itemStyleText21.DataType = BeeMobile.RowItemType.Text;
			itemStyleText21.DisplayMember = "day";
			itemStyleText21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText21.ForeColor = System.Drawing.Color.Red;
			itemStyleText21.Name = "day";
			itemStyleText22.Alignment = BeeMobile.Alignment.Left|BeeMobile.Alignment.Right;
			itemStyleText22.DataType = BeeMobile.RowItemType.Text;
			itemStyleText22.DisplayMember = "St";
			itemStyleText22.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			itemStyleText22.ForeColor = System.Drawing.SystemColors.ControlDark;
			itemStyleText22.Name = "St";
			itemStyleText23.Alignment = BeeMobile.Alignment.Right;
			itemStyleText23.DataType = BeeMobile.RowItemType.Text;
			itemStyleText23.DisplayMember = "T_pr";
			itemStyleText23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			itemStyleText23.Name = "T_pr";
			rowStyle4.ItemStyles.Add(itemStyleText20);
			rowStyle4.ItemStyles.Add(itemStyleText21);
			rowStyle4.ItemStyles.Add(itemStyleText22);
			rowStyle4.ItemStyles.Add(itemStyleText23);
			rowStyle4.Name = "weekend";
			this.touchList1.RowStyles.Add(rowStyle1);
			this.touchList1.RowStyles.Add(rowStyle2);
			this.touchList1.RowStyles.Add(rowStyle3);
			this.touchList1.RowStyles.Add(rowStyle4);
			this.touchList1.ScrollBarValue = 0;
			this.touchList1.SelectedIndex = 0;
			this.touchList1.Size = new System.Drawing.Size(240, 251);
			this.touchList1.TabIndex = 9;
			// 
			// menuItem8
			// 
			this.menuItem8.Text = "На сегодня";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Text = "+1";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Text = "+2";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Text = "+3";
			this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Text = "+4";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Text = "+5";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Text = "+6";
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Text = "-";
			// 
			// menuItem16
			// 
			this.menuItem16.Text = "Общее";
			this.menuItem16.Click += new System.EventHandler(this.menuItem16_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.MenuItems.Add(this.menuItem8);
			this.menuItem5.MenuItems.Add(this.menuItem9);
			this.menuItem5.MenuItems.Add(this.menuItem10);
			this.menuItem5.MenuItems.Add(this.menuItem11);
			this.menuItem5.MenuItems.Add(this.menuItem12);
			this.menuItem5.MenuItems.Add(this.menuItem13);
			this.menuItem5.MenuItems.Add(this.menuItem14);
			this.menuItem5.MenuItems.Add(this.menuItem15);
			this.menuItem5.MenuItems.Add(this.menuItem16);
			this.menuItem5.Text = "Показать";
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "Выбранное";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "На неделю";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.MenuItems.Add(this.menuItem6);
			this.menuItem4.MenuItems.Add(this.menuItem7);
			this.menuItem4.Text = "Обновить";
			// 
			// menuItem18
			// 
			this.menuItem18.Text = "Обратный маршрут";
			this.menuItem18.Click += new System.EventHandler(this.menuItem18_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Text = "-";
			// 
			// menuItem20
			// 
			this.menuItem20.Text = "Избранное";
			this.menuItem20.Click += new System.EventHandler(this.menuItem20_Click);
			// 
			// menuItem19
			// 
			this.menuItem19.Text = "-";
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "Настройка";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.menuItem5);
			this.menuItem1.MenuItems.Add(this.menuItem4);
			this.menuItem1.MenuItems.Add(this.menuItem18);
			this.menuItem1.MenuItems.Add(this.menuItem17);
			this.menuItem1.MenuItems.Add(this.menuItem20);
			this.menuItem1.MenuItems.Add(this.menuItem19);
			this.menuItem1.MenuItems.Add(this.menuItem3);
			this.menuItem1.Text = "Меню";
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Выход";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// mainMenu2
			// 
			this.mainMenu2.MenuItems.Add(this.menuItem21);
			// 
			// menuItem21
			// 
			this.menuItem21.Text = "menu2";
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.touchList1);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "Rasp";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
