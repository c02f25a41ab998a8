// Stand-in for the timetable server that Form1.update() asks (GET /0.7.php?1=<hex>), which
// can't be had here. Started as "TimetableServer.exe <port>"; the program reaches it through
// http_proxy=http://127.0.0.1:<port>. It decrypts the request as EncryptIt encrypts it and answers
// with an XML data set computed from the region's timetable file beside it (<database>.txt).
// Sign-in is not rebuilt: id, pass, imei and range are taken and not used.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace TimetableServer
{
	static class Program
	{
		static void Main(string[] args)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://+:" + args[0] + "/");
			listener.Start();
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Answer(Decrypt(context.Request.QueryString["1"])).WriteXml(context.Response.OutputStream, XmlWriteMode.WriteSchema);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e.Message);
					context.Response.StatusCode = 400;
				}
				context.Response.Close();
			}
		}

		/// <summary>The request's fields, "&amp;name=value..." encrypted and hex-encoded as EncryptIt does it.</summary>
		static Dictionary<string, string> Decrypt(string hex)
		{
			byte[] key = Encoding.UTF8.GetBytes("ENCRYPTION_KEY_012345678");
			byte[] IV = Encoding.UTF8.GetBytes("ENC_IV");
			Array.Resize(ref IV, 8);
			byte[] data = new byte[hex.Length / 2];
			for (int i = 0; i < data.Length; i++)
				data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
			TripleDES des = TripleDES.Create();
			des.IV = IV;
			des.Key = key;
			des.Mode = CipherMode.CBC;
			des.Padding = PaddingMode.PKCS7;
			string s = Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string field in s.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = field.IndexOf('=');
				fields[field.Substring(0, eq)] = field.Substring(eq + 1);
			}
			return fields;
		}

		/// <summary>Table poezda: each train that stops at st_otpravl and later at st_naznach on that date
		/// (any date when it is empty); with podrobno=true a table N_&lt;number&gt; of its stops between them.
		/// No table at all for an unknown region or station, or when no train goes.</summary>
		static DataSet Answer(Dictionary<string, string> fields)
		{
			DataSet reply = new DataSet();
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fields["database"] + ".txt");
			if (!File.Exists(file))
				return reply;
			DataTable poezda = new DataTable("poezda");
			foreach (string column in new[] { "T_otpr", "day", "T_pr", "St", "n_poezda", "sp" })
				poezda.Columns.Add(column);
			foreach (string line in File.ReadAllLines(file))
			{
				string[] train = line.Split('|');
				if (line.StartsWith("#") || train.Length < 4 || !Runs(train[1], fields["date"]))
					continue;
				string[] stops = train[3].Split(';');
				int from = Array.FindIndex(stops, stop => stop.StartsWith(fields["st_otpravl"] + "="));
				int to = Array.FindIndex(stops, stop => stop.StartsWith(fields["st_naznach"] + "="));
				if (from < 0 || to <= from)
					continue;
				string route = stops[0].Split('=')[0] + " - " + stops[stops.Length - 1].Split('=')[0];
				poezda.Rows.Add(stops[from].Split('=')[1], train[1], stops[to].Split('=')[1], route, train[0], train[2]);
				if (fields["podrobno"] != "true")
					continue;
				DataTable detail = reply.Tables.Add("N_" + train[0]);
				detail.Columns.Add("st");
				detail.Columns.Add("t_otpr");
				for (int i = from; i <= to; i++)
					detail.Rows.Add(stops[i].Split('='));
			}
			if (poezda.Rows.Count == 0)
				return new DataSet();
			reply.Tables.Add(poezda);
			return reply;
		}

		static bool Runs(string days, string date)
		{
			if (date == "")
				return true;
			DayOfWeek day = DateTime.ParseExact(date, "dd.MM.yyyy", CultureInfo.InvariantCulture).DayOfWeek;
			bool weekend = day == DayOfWeek.Saturday || day == DayOfWeek.Sunday;
			switch (days)
			{
				case "по рабочим": return !weekend;
				case "по выходным": return weekend;
				case "по субботам": return day == DayOfWeek.Saturday;
				case "по воскресеньям": return day == DayOfWeek.Sunday;
				default: return true;
			}
		}
	}
}
