/*
 * Keeps one lazily created text log for the whole process. Messages are appended as lines, and
 * Clear restarts it with a timestamp line and a blank line. ToString or Save reads it out.
 */
using System;
using System.IO;
using System.Text;

namespace LaborPAHs
{
	public class Protocol
	{
		#region private

		private static Protocol m_Singleton;
		StringBuilder m_StringBuilder;

		#endregion

		#region public

		public static Protocol Instance
		{
			get
			{
				// Not synchronized; creation assumes calls come from a single thread.
				if (m_Singleton==null)
					m_Singleton= new Protocol();

				return m_Singleton;
			}
		}
		#endregion

	

		#region private methods

		private Protocol() : base()
		{
			InitProtocol();
		}

		private void InitProtocol()
		{
			// Preallocates a large capacity so long conversion logs rarely force the buffer to
			// grow.
			m_StringBuilder= new StringBuilder(3000000);
			this.AddMessage(string.Format("Protokolování spuštěno v: {0:G}",DateTime.Now));
			AddNewLine();
		}
		#endregion
		#region public methods
		public void AddMessage(string message)
		{
			m_StringBuilder.AppendFormat("{0}\r\n",message);
		}

		public void AddNewLine()
		{
			AddMessage(string.Empty);
		}

		public void Clear()
		{
			InitProtocol();
		}

		public override string ToString()
		{
			return m_StringBuilder.ToString();
		}

		public void Save(string fileName)
		{
			// Overwrites an existing file; the finally block closes the writer even if writing
			// throws.
			StreamWriter wr = File.CreateText(fileName);
			try
			{
				wr.Write(m_StringBuilder.ToString());
			}
			finally
			{
				wr.Close();
			}
		}

		#endregion

	}
}
