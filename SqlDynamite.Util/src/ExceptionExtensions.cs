using System;
using System.Collections.Generic;

namespace SqlDynamite.Util
{
	public static class ExceptionExtensions
	{
		/// <summary>
		/// The message of the exception and of each inner one, outermost first, one a line.
		/// </summary>
		public static string GetExceptionMessages(this Exception ex)
		{
			var messages = new List<string>();
			for (var e = ex; e != null; e = e.InnerException)
				messages.Add(e.Message);
			return string.Join(Environment.NewLine, messages);
		}
	}
}
