/*
 * Represents the outcome of a database connection check as one of five fixed instances, each with
 * a localized message. WithException attaches a caught exception to the chosen instance and
 * returns it. That exception is kept on the shared static object until the next call replaces it.
 * ToString then builds a diagnostic text from the message and the exception, listing each SQL
 * error when one is present.
 */
using System.Data.SqlClient;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;

namespace CALVILIO.POS.ServerCfgApplication.Model
{
	/// <summary>
	/// Enum to identify the different results of connection to database.
	/// </summary>
	public class CheckConnectionResult
	{
		/// <summary>
		/// Each message is localized once, when the class is first initialized.
		/// </summary>
		public static readonly CheckConnectionResult OK = new CheckConnectionResult(Localize.Text(Msg.MSG_CONNECTION_RESULT_SUCCESS));
		public static readonly CheckConnectionResult SERVER_OR_INSTANCE_NOT_FOUND = new CheckConnectionResult(Localize.Text(Msg.MSG_CONNECTION_RESULT_SERVER_OR_INSTANCE_NOT_FOUND));
		public static readonly CheckConnectionResult INVALID_CREDENTIALS = new CheckConnectionResult(Localize.Text(Msg.MSG_CONNECTION_RESULT_INVALID_CREDENTIALS));
		public static readonly CheckConnectionResult DATABASE_NOT_FOUND = new CheckConnectionResult(Localize.Text(Msg.MSG_CONNECTION_RESULT_DATABASE_NOT_FOUND));
		public static readonly CheckConnectionResult UNKNOWN_ERROR = new CheckConnectionResult(Localize.Text(Msg.MSG_CONNECTION_RESULT_UNKNOWN_ERROR));

		private readonly string message;

		private System.Exception exception;
		public string Message
		{
			get { return message; }
		}
		public System.Exception Exception
		{
			get { return exception; }
		}

		/// <summary>
		/// Because the constructor is private, these five static fields are the only instances.
		/// </summary>
		private CheckConnectionResult(string message)
		{
			this.message = message;
		}

		public override string ToString()
		{
			// A null exception fails this test and takes the else branch, which prints "<None>".
			if (exception is SqlException)
			{
				var sqlex = (SqlException) exception;

				string lst = "";
				// Each SqlError becomes one line holding its class, number, state and message.
				for (int i = 0; i < sqlex.Errors.Count; i++)
				{
					lst += string.Format("- Class: {0}; Number: {1}; State: {2}; Message: {3};\r\n",
										 sqlex.Errors[i].Class,
										 sqlex.Errors[i].Number,
										 sqlex.Errors[i].State,
										 sqlex.Errors[i].Message);
				}
				
				return string.Format("CheckConnectionResult: {0}. Ex: {1}\r\nLista de errores:\r\n {2} StackTrace: {3}", 
                                     message, exception != null ? exception.Message : "<None>", lst, exception != null ? exception.StackTrace : "<None>");
			}
			else
			{
				return string.Format("CheckConnectionResult: {0}. Ex: {1} \r\n StackTrace: {2}", message, exception != null ? exception.Message : "<None>", exception != null ? exception.StackTrace : "<None>");
			}
		}

		/// <summary>
		/// The instance is not copied, so every holder of this result sees the new exception.
		/// </summary>
		public CheckConnectionResult WithException(System.Exception exception)
		{
			this.exception = exception;
			return this;
		}
	}
}
