/*
 * Starts the program by running Form1 until that window closes.
 */
using System.Windows.Forms;

namespace rasp
{
	static class Program
	{
		static void Main()
		{
			Application.Run(new Form1());
		}
	}
}
