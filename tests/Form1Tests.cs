using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BeeMobile;
using Microsoft.Win32;
using rasp;
using Xunit;
using Timer = System.Windows.Forms.Timer;

public class Form1Tests : IDisposable
{
	/// <summary>
	/// The folder of the program's assembly, which holds favorites.xml and one folder per cached
	/// route.
	/// </summary>
	static readonly string dir = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
	/// <summary>
	/// back is route with its stations swapped, the direction the tests expect to be saved and
	/// shown as the return route.
	/// </summary>
	const string route = "Москва - Пушкино", back = "Пушкино - Москва";
	readonly RegistryKey key;
	Form1 form;

	public Form1Tests()
	{
		// Passing false means an absent key raises no error.
		Registry.LocalMachine.DeleteSubKeyTree(@"Software\rasp", false);
		// Any folder whose name contains " - " is treated as a route cache and removed, so days
		// cached by an earlier test cannot leak into the next one.
		foreach (string folder in Directory.GetDirectories(dir).Where(d => d.Contains(" - ")))
			Directory.Delete(folder, true);
		File.Delete(Path.Combine(dir, "favorites.xml"));
		// Recreated empty, so a test can preset values before constructing Form1 and then read
		// back what was written.
		key = Registry.LocalMachine.CreateSubKey(@"Software\rasp");
	}

	public void Dispose()
	{
		if (form != null)
			form.Dispose();
	}

	/// <summary>
	/// Gives a date as dd.MM.yyyy text, the form in which cache files are named; for example,
	/// Day(-1) is yesterday.
	/// </summary>
	static string Day(int days)
	{
		return DateTime.Today.AddDays(days).ToString("dd.MM.yyyy");
	}

	/// <summary>A timetable as the server sends it: trains "HH:mm|day|sp|n_poezda", each with its stops.</summary>
	static DataSet Timetable(string marshrut, params string[] trains)
	{
		DataSet ds = new DataSet();
		DataTable poezda = ds.Tables.Add("poezda");
		foreach (string column in new[] { "T_otpr", "day", "T_pr", "St", "n_poezda", "sp" })
			poezda.Columns.Add(column);
		foreach (string train in trains)
		{
			// The fields are f[0] time, f[1] day kind, f[2] sp and f[3] train number. T_otpr and
			// T_pr both get f[0], and St gets the whole route. Each train also gets a table
			// N_<number> with two stops; for example, "10:00|ежедневно|0|7" gives N_7 with stops
			// A7 and B7, both at 10:00.
			string[] f = train.Split('|');
			poezda.Rows.Add(f[0], f[1], f[0], marshrut, f[3], f[2]);
			DataTable stops = ds.Tables.Add("N_" + f[3]);
			stops.Columns.Add("st");
			stops.Columns.Add("t_otpr");
			stops.Rows.Add("A" + f[3], f[0]);
			stops.Rows.Add("B" + f[3], f[0]);
		}
		return ds;
	}

	/// <summary>A cached timetable as a download saves it.</summary>
	static void Cache(string marshrut, string name, params string[] trains)
	{
		// The folder is named by the route text and the file by the day or by Общее, matching what
		// the tests then expect Form1 to load.
		Directory.CreateDirectory(Path.Combine(dir, marshrut));
		Timetable(marshrut, trains).WriteXml(Path.Combine(dir, marshrut, name + ".xml"));
	}

	static string Xml(DataSet ds)
	{
		StringWriter text = new StringWriter();
		ds.WriteXml(text);
		return text.ToString();
	}

	T Get<T>(object target, string name)
	{
		// GetField returns null for an unknown name, so a misspelled field fails here with a
		// NullReferenceException.
		return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	void Click(object target, string menuItem)
	{
		Get<MenuItem>(target, menuItem).PerformClick();
	}

	TouchList List { get { return Get<TouchList>(form, "touchList1"); } }

	string[] Shown(string column)
	{
		// Row.Items holds only the columns of the row's normal style that are bound to a column of
		// the table. A column missing from the shown table therefore throws KeyNotFoundException,
		// so these asserts also check which table the list holds.
		return List.Rows.Select(row => ((RowItemText)row.Items[column]).Text).ToArray();
	}

	/// <summary>Runs the steps, closing each message box they show; counts them.</summary>
	int Boxes(Action steps)
	{
		int messages = 0;
		// A WinForms timer ticks on this thread's message loop, so it can fire while steps() is
		// blocked inside a modal loop.
		Timer boxes = new Timer { Interval = 50 };
		boxes.Tick += (s, e) =>
		{
			// Every open form that is neither Form1 nor Form2 is counted and closed. ToArray
			// copies the collection first, because closing a form changes Application.OpenForms.
			foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => !(f is Form1) && !(f is Form2)).ToArray())
			{
				messages++;
				open.Close();
			}
		};
		boxes.Start();
		try
		{
			steps();
		}
		finally
		{
			// Disposing stops the timer; forms still open after the steps return are not counted.
			boxes.Dispose();
		}
		return messages;
	}

	/// <summary>Runs the steps with the program's requests answered in turn by the replies (null: an error
	/// status) instead of by the server stand-in; counts the message boxes they show.</summary>
	int Served(Action steps, params string[] replies)
	{
		// Binding to port 0 lets the system choose a free port, which is read and then released
		// for the HttpListener.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener listener = new HttpListener();
		// The + prefix accepts any host name. Requests arrive here because the proxy set below
		// points at this port, whatever host they name.
		listener.Prefixes.Add("http://+:" + port + "/");
		listener.Start();
		Thread serving = new Thread(() =>
		{
			// Closing the listener in finally makes a waiting GetContext throw; the empty catch
			// lets the thread end quietly.
			try
			{
				// Each reply answers exactly one request, in order; a null reply sends status 500
				// with no body. The thread ends once the replies run out.
				foreach (string reply in replies)
				{
					HttpListenerResponse response = listener.GetContext().Response;
					if (reply == null)
						response.StatusCode = 500;
					else
					{
						byte[] body = Encoding.UTF8.GetBytes(reply);
						response.OutputStream.Write(body, 0, body.Length);
					}
					response.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true };
		serving.Start();
		// DefaultWebProxy applies to the whole process, so every request made by the steps reaches
		// the listener. The previous proxy is restored in finally, even when a step throws.
		IWebProxy proxy = WebRequest.DefaultWebProxy;
		WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
		try
		{
			return Boxes(steps);
		}
		finally
		{
			WebRequest.DefaultWebProxy = proxy;
			listener.Close();
		}
	}

	/// <summary>Opens Настройка and runs the steps on the dialog while it is shown; counts the message boxes it closes.</summary>
	int Settings(Action<Form> steps)
	{
		// shown is set on the first tick that finds the dialog, so the steps run once even though
		// the timer keeps ticking while the dialog stays open.
		Form2 shown = null;
		Timer dialog = new Timer { Interval = 50 };
		dialog.Tick += (s, e) =>
		{
			Form2 open = Application.OpenForms.OfType<Form2>().FirstOrDefault();
			if (open != null && shown == null)
			{
				shown = open;
				steps(open);
			}
		};
		dialog.Start();
		// menuItem3 opens the dialog. Boxes never closes a Form2, so the steps themselves must end
		// it with OK or Cancel.
		int messages = Boxes(() => Click(form, "menuItem3"));
		dialog.Dispose();
		// Fails if the dialog never appeared during the click.
		Assert.NotNull(shown);
		shown.Dispose();
		return messages;
	}

	/// <summary>
	/// textBox2 and textBox3 are the from and to stations that Form2 joins into the route.
	/// </summary>
	void Fill(Form settings, string from, string to)
	{
		Get<TextBox>(settings, "textBox2").Text = from;
		Get<TextBox>(settings, "textBox3").Text = to;
	}

	[Fact]
	public void StartWithoutRouteCreatesDefaultsAndDisablesRouteMenus()
	{
		form = new Form1();
		// With no stored route, constructing Form1 is expected to create favorites.xml and write
		// the default settings.
		Assert.True(File.Exists(Path.Combine(dir, "favorites.xml")));
		Assert.Equal("Москва", key.GetValue("region"));
		Assert.Equal("true", key.GetValue("podrobno"));
		Assert.Equal("false", key.GetValue("range"));
		Assert.Equal("true", key.GetValue("obratno"));
		Assert.Equal("", key.GetValue("marshrut"));
		// Without a route, these three menu items stay disabled.
		Assert.False(Get<MenuItem>(form, "menuItem4").Enabled);
		Assert.False(Get<MenuItem>(form, "menuItem5").Enabled);
		Assert.False(Get<MenuItem>(form, "menuItem18").Enabled);
	}

	[Fact]
	public void StartShowsTodaysTimetableWithNextTrainAndStylesAndDropsPastFiles()
	{
		key.SetValue("marshrut", route);
		// In today's file, the 00:00 train has passed, so the selection is expected on index 1,
		// the first 23:59 train. The expected styles are 0 normal and 1 selected for an ordinary
		// train, 3 for the по выходным train and 2 for the train with sp 1; the last two keep
		// their style when selected.
		Cache(route, Day(0), "00:00|ежедневно|0|1", "23:59|по выходным|0|2", "23:59|ежедневно|1|3");
		// Yesterday's file is expected to be deleted at start, while Общее is kept.
		Cache(route, Day(-1), "10:00|ежедневно|0|9");
		Cache(route, "Общее", "10:00|ежедневно|0|9");
		form = new Form1();
		Assert.Equal("Rasp - " + Day(0), form.Text);
		Assert.Equal(route, Get<Label>(form, "label1").Text);
		Assert.Equal(new[] { "00:00", "23:59", "23:59" }, Shown("T_otpr"));
		Assert.Equal(1, List.SelectedIndex);
		Assert.Equal(new[] { 0, 3, 2 }, List.Rows.Select(r => r.NormalRowStyle).ToArray());
		Assert.Equal(new[] { 1, 3, 2 }, List.Rows.Select(r => r.SelectedRowStyle).ToArray());
		Assert.False(File.Exists(Path.Combine(dir, route, Day(-1) + ".xml")));
		Assert.True(File.Exists(Path.Combine(dir, route, "Общее.xml")));
	}

	[Fact]
	public void StartFallsBackToGeneralTimetableWhenTodayIsNotCached()
	{
		key.SetValue("marshrut", route);
		Cache(route, "Общее", "10:00|ежедневно|0|7");
		form = new Form1();
		Assert.Equal("Rasp - Общее", form.Text);
		Assert.Equal(new[] { "10:00" }, Shown("T_otpr"));
	}

	[Fact]
	public void ShowPicksTheDayOrGeneralFile()
	{
		key.SetValue("marshrut", route);
		Cache(route, Day(0), "10:00|ежедневно|0|1");
		Cache(route, Day(2), "11:00|ежедневно|0|2", "12:00|ежедневно|0|3");
		Cache(route, "Общее", "13:00|ежедневно|0|4");
		form = new Form1();
		// menuItem10 shows Day(2); menuItem9 shows Day(1), which has no cache, so the list is
		// empty; menuItem16 shows Общее and menuItem8 shows today.
		Click(form, "menuItem10");
		Assert.Equal("Rasp - " + Day(2), form.Text);
		Assert.Equal(new[] { "11:00", "12:00" }, Shown("T_otpr"));
		Click(form, "menuItem9");
		Assert.Equal("Rasp - " + Day(1), form.Text);
		Assert.Empty(List.Rows);
		Click(form, "menuItem16");
		Assert.Equal("Rasp - Общее", form.Text);
		Assert.Equal(new[] { "13:00" }, Shown("T_otpr"));
		Click(form, "menuItem8");
		Assert.Equal(new[] { "10:00" }, Shown("T_otpr"));
	}

	[Fact]
	public void ReverseRouteShowsTheSameDay()
	{
		key.SetValue("marshrut", route);
		Cache(route, Day(0), "10:00|ежедневно|0|1");
		Cache(route, Day(3), "11:00|ежедневно|0|2");
		Cache(back, Day(3), "12:00|ежедневно|0|3");
		form = new Form1();
		// menuItem11 moves to Day(3), and reversing keeps that day while loading the back route's
		// file for it.
		Click(form, "menuItem11");
		Click(form, "menuItem18");
		Assert.Equal("Rasp - " + Day(3), form.Text);
		Assert.Equal(back, Get<Label>(form, "label1").Text);
		Assert.Equal(new[] { "12:00" }, Shown("T_otpr"));
	}

	[Fact]
	public void SelectingATrainShowsItsStopsAndBackReturns()
	{
		key.SetValue("marshrut", route);
		Cache(route, Day(0), "00:00|ежедневно|0|1", "23:59|ежедневно|0|2");
		form = new Form1();
		// Selecting a train replaces the list with its stop table N_1 and renames menuItem2 to
		// Назад. A selection made inside that view stays on the stops, and Назад restores the
		// trains with index 0 selected.
		List.SelectedIndex = 0;
		Assert.Equal(new[] { "A1", "B1" }, Shown("st"));
		Assert.Equal("Назад", Get<MenuItem>(form, "menuItem2").Text);
		List.SelectedIndex = 1;
		Assert.Equal(new[] { "A1", "B1" }, Shown("st"));
		Click(form, "menuItem2");
		Assert.Equal(new[] { "00:00", "23:59" }, Shown("T_otpr"));
		Assert.Equal(0, List.SelectedIndex);
		Assert.Equal("Выход", Get<MenuItem>(form, "menuItem2").Text);
	}

	[Fact]
	public void SettingsReachForm1AndBlankStationIsRefused()
	{
		form = new Form1();
		int messages = Settings(settings =>
		{
			// A to-station of one space trims to empty, so OK shows one message box and the dialog
			// stays visible.
			Fill(settings, "Москва", " ");
			Click(settings, "menuItem1");
			Assert.True(settings.Visible);
			Fill(settings, "Москва", "Пушкино");
			Get<CheckBox>(settings, "checkBox1").Checked = false;
			Get<TextBox>(settings, "textBox4").Text = "user";
			Get<TextBox>(settings, "textBox5").Text = "secret";
			Click(settings, "menuItem1");
		});
		Assert.Equal(1, messages);
		Assert.Equal(route, key.GetValue("marshrut"));
		Assert.Equal("false", key.GetValue("podrobno"));
		Assert.Equal("user", key.GetValue("id"));
		Assert.Equal("secret", key.GetValue("pass"));
		Assert.Equal(route, Get<Label>(form, "label1").Text);
		// Form1 holds its own podrobno field, which is expected to follow the saved setting.
		Assert.Equal("false", Get<string>(form, "podrobno"));
		Assert.True(Get<MenuItem>(form, "menuItem4").Enabled);

		Settings(settings =>
		{
			Assert.Equal("Пушкино", Get<TextBox>(settings, "textBox3").Text);
			// Cancel discards these stations, so the stored route stays unchanged.
			Fill(settings, "Мытищи", "Москва");
			Click(settings, "menuItem2");
		});
		Assert.Equal(route, key.GetValue("marshrut"));
	}

	[Fact]
	public void FavoritesListTheAddedRoutesAndPickingOneShowsIt()
	{
		Cache(back, Day(0), "10:00|ежедневно|0|5");
		form = new Form1();
		Settings(settings =>
		{
			Fill(settings, "Москва", "Пушкино");
			// Form2's duplicate check skips the second add, so favorites end with exactly two
			// routes.
			Get<Button>(settings, "button1").PerformClick();
			Get<Button>(settings, "button1").PerformClick();
			Fill(settings, "Пушкино", "Москва");
			Get<Button>(settings, "button1").PerformClick();
			Click(settings, "menuItem2");
		});
		// menuItem20 lists the favorites; picking the second one loads the cached day for the back
		// route.
		Click(form, "menuItem20");
		Assert.Equal("Избранное", Get<Label>(form, "label1").Text);
		Assert.Equal(new[] { route, back }, Shown("marshrut"));
		Assert.Equal("Назад", Get<MenuItem>(form, "menuItem2").Text);
		List.SelectedIndex = 1;
		Assert.Equal(back, Get<Label>(form, "label1").Text);
		Assert.Equal(new[] { "10:00" }, Shown("T_otpr"));
		Assert.Equal("Выход", Get<MenuItem>(form, "menuItem2").Text);
	}

	[Fact]
	public void ExitClosesTheWindow()
	{
		form = new Form1();
		form.Show();
		// Outside a sub-list, menuItem2 reads Выход, and clicking it disposes the shown form.
		Click(form, "menuItem2");
		Assert.True(form.IsDisposed);
	}

	void Signed(string marshrut)
	{
		key.SetValue("marshrut", marshrut);
		key.SetValue("id", "user");
		key.SetValue("pass", "secret");
	}

	[Fact]
	public void DownloadSelectedSavesBothDirectionsSortedAndShowsThem()
	{
		Signed(route);
		form = new Form1();
		Click(form, "menuItem6");
		DataSet saved = new DataSet();
		saved.ReadXml(Path.Combine(dir, route, Day(0) + ".xml"));
		string[] times = saved.Tables["poezda"].Rows.Cast<DataRow>().Select(r => r["T_otpr"].ToString()).ToArray();
		Assert.Contains("05:40", times);
		// Ordinal order on HH:mm text equals time order, so the saved rows must already be sorted
		// by departure.
		Assert.Equal(times.OrderBy(t => t, StringComparer.Ordinal), times);
		Assert.Equal(times, Shown("T_otpr"));
		// obratno defaults to true, so the return route is downloaded and saved as well.
		Assert.True(File.Exists(Path.Combine(dir, back, Day(0) + ".xml")));
		List.SelectedIndex = 0;
		Assert.Equal(new[] { "Москва", "Мытищи", "Пушкино" }, Shown("st"));
	}

	[Fact]
	public void DownloadWeekSavesSevenDaysEachWay()
	{
		Signed(route);
		form = new Form1();
		Click(form, "menuItem7");
		string[] week = Enumerable.Range(0, 7).Select(d => Day(d) + ".xml").ToArray();
		// Sorting parses the date, because dd.MM.yyyy names don't sort by date across months;
		// seven files are expected in each direction.
		Assert.Equal(week, Directory.GetFiles(Path.Combine(dir, route)).Select(Path.GetFileName).OrderBy(f => DateTime.ParseExact(f, "dd.MM.yyyy'.xml'", null)));
		Assert.Equal(week, Directory.GetFiles(Path.Combine(dir, back)).Select(Path.GetFileName).OrderBy(f => DateTime.ParseExact(f, "dd.MM.yyyy'.xml'", null)));
		Assert.Equal("Rasp - " + Day(0), form.Text);
		Assert.NotEmpty(List.Rows);
	}

	[Fact]
	public void DownloadSelectedKeepsTheRouteWhenTheReturnRequestFails()
	{
		Signed(route);
		form = new Form1();
		form.Show();
		// The first request gets a one-train timetable and the second, for the return route, gets
		// a 500. One message box is expected, and the route, list and stops from the first reply
		// must remain.
		Assert.Equal(1, Served(() => Click(form, "menuItem6"), Xml(Timetable(route, "00:00|ежедневно|0|1")), null));
		Assert.Equal(route, Get<string>(form, "marshrut"));
		Assert.False(Get<ProgressBar>(form, "progressBar1").Visible);
		Assert.Equal(new[] { "00:00" }, Shown("T_otpr"));
		List.SelectedIndex = 0;
		Assert.Equal(new[] { "A1", "B1" }, Shown("st"));
	}

	[Fact]
	public void DownloadWeekWithTheServerFailingKeepsTheWindowAndSavesNothing()
	{
		Signed(route);
		form = new Form1();
		// The first reply is cut-off XML and the next two fail. Two boxes are expected, nothing is
		// saved and the list stays empty.
		Assert.Equal(2, Served(() => Click(form, "menuItem7"), "<poezda><T_otpr>", null, null));
		Assert.Empty(List.Rows);
		Assert.False(Directory.Exists(Path.Combine(dir, route)));
		Assert.Equal(route, Get<string>(form, "marshrut"));
	}

	[Fact]
	public void DownloadOfUnknownRouteOrUnreadableReplyShowsDataErrorAndSavesNothing()
	{
		Signed("Москва - Нигде");
		form = new Form1();
		Click(form, "menuItem6");
		Assert.Equal("Ошибка данных", List.NoDataText);
		Assert.Empty(List.Rows);
		Assert.False(Directory.Exists(Path.Combine(dir, "Москва - Нигде")));
		Signed(route);
		// A fresh Form1 is needed to read the newly stored route.
		form.Dispose();
		form = new Form1();
		// An XML reply that is not well formed is expected to show no message box, only the
		// data-error text.
		Assert.Equal(0, Served(() => Click(form, "menuItem6"), "<poezda><T_otpr>"));
		Assert.Equal("Ошибка данных", List.NoDataText);
		Assert.False(Directory.Exists(Path.Combine(dir, route)));
	}
}
