/*
 * Supplies VAT rows numbered from 1: it parses a Vats.default file in the application folder when
 * present and non-empty, else builds four localized defaults, and pads either list with blank rows
 * whose flag is false up to id 10.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using CALVILIO.Common.System;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Infrastructure.System;
using static CALVILIO.POS.Common.Localization.Localize;

namespace CALVILIO.POS.ServerCfgApplication.Services.Impl
{
	public class DefaultVatProvider : IDefaultVatProvider
	{
		private readonly IFileSystem fileSystem;
		private readonly ISystemEnvironment environment;
		private const string VAT_FILE = "Vats.default";

		public DefaultVatProvider(IFileSystem fileSystem, ISystemEnvironment environment)
		{
			this.fileSystem = fileSystem;
			this.environment = environment;
		}

		public IEnumerable<Vat> GetDefaultVats()
		{
			var destinationPath = Path.Combine(environment.ApplicationLocation, VAT_FILE);
			if (fileSystem.ExistsFile(destinationPath))
				return LoadVats(fileSystem.ReadAllLines(destinationPath));

			return CreateDefaultVats();
		}

		private IEnumerable<Vat> LoadVats(string[] lines)
		{
			// Blank lines are dropped before numbering, so "A;0.21;0.052", "", "B;0.10;0.014"
			// become ids 1 and 2. Each kept line needs at least three ';'-separated fields; later
			// fields are ignored.
			var result = lines.Where(x => !string.IsNullOrEmpty(x)).Select((line, index) =>
			{
				var split = line.Split(';');
				return new Vat(index + 1, split[0], GetDecimal(split[1]), GetDecimal(split[2]));
			}).ToArray();

			if (result.Length == 0)
				return CreateDefaultVats();

			// Padding starts after the last loaded id; with ten or more lines CreateEmptyVats
			// yields nothing, so the list can exceed ten.
			return result.Concat(CreateEmptyVats(result.Count() + 1, 10));
		}

		private IEnumerable<Vat> CreateDefaultVats()
		{
			var realVatTypes = new[]
			{
				new Vat(1, Text(Res.Const.DEFAULT_DATA_LOADER_VAT1), 0m, 0m, true),
				new Vat(2, Text(Res.Const.DEFAULT_DATA_LOADER_VAT2), 0.04m, 0.005m, true),
				new Vat(3, Text(Res.Const.DEFAULT_DATA_LOADER_VAT3), 0.10m, 0.014m, true),
				new Vat(4, Text(Res.Const.DEFAULT_DATA_LOADER_VAT4), 0.21m, 0.052m, true),
			};

			return realVatTypes.Concat(CreateEmptyVats(5, 10));
		}

		private static IEnumerable<Vat> CreateEmptyVats(int fromId, int toId)
		{
			for (int i = fromId; i <= toId; i++)
			{
				// A lazy iterator, so each enumeration of the returned sequence creates fresh
				// blank rows; fromId above toId yields none.
				yield return new Vat(i, "", 0, 0, false);
			}
		}

		private static decimal GetDecimal(string value)
		{
			// Invariant culture means the file must use '.' as decimal point whatever the machine
			// locale.
			return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
		}
	}
}
