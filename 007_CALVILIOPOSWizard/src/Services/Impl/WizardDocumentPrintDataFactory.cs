/*
 * Builds document print data for the wizard without a real company record. It hands the base
 * DocumentPrintDataFactory a fixed sample company repository and a NullZapperService, and passes
 * the major-group, product and serie dependencies through unchanged.
 */
using System.Collections.Generic;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Factories.Impl;
using CALVILIO.POS.Domain.Factories.PrintData;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services.Impl;

namespace CALVILIO.POS.Wizard.Services.Impl
{
	public class WizardDocumentPrintDataFactory : DocumentPrintDataFactory
	{
		public WizardDocumentPrintDataFactory(IMajorGroupInTicketPrintDataFactory majorGroupFactory,
			IProductRepository producrtRepository, ISerieRepository serieRepository)
			: base(majorGroupFactory,
			new WizardCompanyRepository(),
			producrtRepository,
			new NullZapperService(),
			serieRepository)
		{
		}

		/// <summary>
		/// Write methods do nothing. Every read returns the sample company with id 1, whatever id
		/// is requested, and FindAll returns a one-item list.
		/// </summary>
		private class WizardCompanyRepository: ICompanyRepository
		{
			public void Save(Company entity)
			{
			}

			public void Delete(Company entity)
			{
			}

			public Company FindById(int id)
			{
				return Get();
			}

			public IList<Company> FindAll()
			{
				return new List<Company>() {Get()};
			}

			public void SaveNew(Company company)
			{
			}

			public void UpdateExisting(Company company)
			{
			}

			public Company Get()
			{
				// A new instance is built on every call, so changes made to one returned company
				// do not appear in later calls.
				return new Company(1, "B00000000", "Sample Company", "Sample Company", "www.company.example", "info@company.example", "000 000 000", new Address("Example Street, 1", "Sample City", "Sample Province", "00000"));
			}
		}
	}
}
