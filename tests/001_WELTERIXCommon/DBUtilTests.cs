/*
 * Checks two WELTERIX.Common helpers: AsDataTable, which turns a list into a DataTable with one
 * column per DbMap property, and Criptography.Encrypt, the password hash that table stores.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WELTERIX.Common.DBUtil;
using WELTERIX.Common.Util;
using Xunit;

namespace LorraLin.Tests.WELTERIXCommon
{
	public class DBUtilTests
	{
		public class Trade
		{
			[DbMap]
			public int TradeId { get; set; }

			[DbMap(true)]
			public string Password { get; set; }

			[DbMap(false, true)]
			public DateTime Closed { get; set; }

			public string NotMapped { get; set; }
		}

		[Fact]
		public void AsDataTableMapsOnlyDbMapPropertiesHashesPasswordsAndNullsSentinels()
		{
			DataTable table = new List<Trade>
			{
				new Trade { TradeId = 7, Password = "abc", Closed = DateTime.MinValue },
				new Trade { TradeId = 8, Password = "", Closed = new DateTime(2024, 1, 2) },
			}.AsDataTable();

			// Columns take the property names with a lowercase first letter, in declaration order;
			// NotMapped, lacking DbMap, gets no column.
			Assert.Equal(new[] { "tradeId", "password", "closed" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName });
			Assert.Equal(3, table.Columns.Count);
			Assert.Equal(7, table.Rows[0]["tradeId"]);
			Assert.Equal(Criptography.Encrypt("abc"), table.Rows[0]["password"]);
			// Row 0 shows the second flag on Closed turning DateTime.MinValue into DBNull; row 1
			// shows an empty password giving DBNull rather than a hash.
			Assert.Equal(DBNull.Value, table.Rows[0]["closed"]);
			Assert.Equal(DBNull.Value, table.Rows[1]["password"]);
			Assert.Equal(new DateTime(2024, 1, 2), table.Rows[1]["closed"]);
		}

		[Fact]
		public void PasswordHashIsSha1OfTheText()
		{
			// The logon sends this hash (EFFixClient, FrmLogin); the server checks it against its own.
			Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", BitConverter.ToString(Criptography.Encrypt("abc")).Replace("-", "").ToLowerInvariant());
		}
	}
}
