/*
 * Classifies a connection string by opening and at once disposing a SqlConnection: success is OK,
 * a SqlException is mapped by its first error's class and number, and any other exception becomes
 * UNKNOWN_ERROR carrying that exception.
 */
using System;
using System.Data.SqlClient;
using CALVILIO.POS.ServerCfgApplication.Model;

namespace CALVILIO.POS.ServerCfgApplication.Services.Impl
{
	public class ConnectionChecker : IConnectionChecker
	{
		public CheckConnectionResult Check(string connectionString)
		{
			try
			{
				OpenTestConnection(connectionString);
				return CheckConnectionResult.OK;
			}
			catch (SqlException e)
			{
				return CreateResultFromSqlException(e);
			}
			catch (Exception e)
			{
				return CheckConnectionResult.UNKNOWN_ERROR.WithException(e);
			}
		}

		private static CheckConnectionResult CreateResultFromSqlException(SqlException sqlException)
		{
			if (sqlException.Errors.Count == 0)
			{
				return CheckConnectionResult.UNKNOWN_ERROR.WithException(sqlException);
			}

			// Only the first error is inspected and both class and number must match: class 11
			// with number 4060 yields DATABASE_NOT_FOUND, which the controller turns into a create
			// prompt, while 4060 with another class falls through to UNKNOWN_ERROR.
			byte errorClass = sqlException.Errors[0].Class;
			int errorNumber = sqlException.Errors[0].Number;

			if (errorClass == 14 && errorNumber == 18456)
			{
				return CheckConnectionResult.INVALID_CREDENTIALS.WithException(sqlException);
			}

			// Two different class/number pairs both map to INVALID_CREDENTIALS.
			if (errorClass == 20 && errorNumber == 233)
			{
				return CheckConnectionResult.INVALID_CREDENTIALS.WithException(sqlException);
			}

			if (errorClass == 20 && errorNumber == -1)
			{
				return CheckConnectionResult.SERVER_OR_INSTANCE_NOT_FOUND.WithException(sqlException);
			}

			if (errorClass == 11 && errorNumber == 4060)
			{
				return CheckConnectionResult.DATABASE_NOT_FOUND.WithException(sqlException);
			}

			return CheckConnectionResult.UNKNOWN_ERROR.WithException(sqlException);
		}

		private static void OpenTestConnection(string connectionString)
		{
			// The using block disposes the connection right after it opens; opening is the whole
			// test.
			using (var cnn = new SqlConnection())
			{
				cnn.ConnectionString = connectionString;
				cnn.Open();
			}
		}
	}
}
