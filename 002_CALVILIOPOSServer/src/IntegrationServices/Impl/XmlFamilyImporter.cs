/*
 * Imports product families from the "Families" element in two phases. SaveItem creates or updates
 * each family by its imported Id and applies only the optional fields that are present. When Order
 * is given, it sets that priority for the family in every POS group of the shared GlobalData.
 * After all items are saved, AfterSaveItems links the parents, so a parent may appear anywhere in
 * the document. A parent missing from the database fails the import, and so does a family that has
 * a parent while also having children.
 */
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.Stack.Persistence;
using log4net;
using NHibernate;
using System;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Server.Services;
using NHibernate.Linq;
using CALVILIO.Common;
using DBC = CALVILIO.Common.DBC;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
	public class XmlFamilyImporter : XmlElementImporter<XmlFamilyImporter.XFamily>
	{
		public class XFamily
		{
			public int Id { get; set; }
			public string Name { get; set; }
			public XOptional<bool> ShowInPos { get; set; }
			public XOptional<string> ButtonText { get; set; }
			public XOptional<Color> Color { get; set; }
			public XOptional<int> Order { get; set; }
			/// <summary>
			/// Read with OptionalNullable, so an element can be present yet empty; an empty
			/// ParentFamilyId detaches the family from its parent.
			/// </summary>
			public XOptionalNullable<DateTime> DeletionDate { get; set; }
			public XOptionalNullable<int> ParentFamilyId { get; set; }
		}

		private readonly IDisplayOrderDAO displayOrderDAO;
		/// <summary>
		/// Kept alongside the base class so that UpdateParentFamilies can log an error before
		/// returning a failure.
		/// </summary>
		private readonly ILog logger;

		public XmlFamilyImporter(ILog logger, IDisplayOrderDAO displayOrderDAO, IXsdValidator validator)
			: base(validator, logger)
		{
			this.logger = logger;
			this.displayOrderDAO = displayOrderDAO;
		}

		protected override string ElementName
		{
			get { return "Families"; }
		}

		protected override XFamily GetItem(XElement element)
		{
			return new XFamily()
			{
				Id = element.Required<int>("Id"),
				Name = element.Required<string>("Name"),
				ButtonText = element.Optional<string>("ButtonText"),
				Color = element.Optional<Color>("Color"),
				Order = element.Optional<int>("Order"),
				ShowInPos = element.Optional<bool>("ShowInPos"),
				ParentFamilyId = element.OptionalNullable<int>("ParentFamilyId"),
				DeletionDate = element.OptionalNullable<DateTime>("DeletionDate")
			};
		}

		protected override string FormatErrorMessage(XFamily item)
		{
			return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_FAMILY, item.Id, item.Name);
		}

		protected override void SaveItem(XFamily xFamily, GlobalData global)
		{
			Family family = UnitOfWork.CurrentSession.Get<Family>(xFamily.Id);

			// A new family is inserted with the imported Id via Replicate, which throws if that Id
			// already exists. The deletion date is set first so the insert carries it.
			if (family == null)
			{
				family = new Family(xFamily.Name)
					.SetIdFromIntegrationServices(xFamily.Id);
				UpdateDeletionDate(family, xFamily.DeletionDate);
				UnitOfWork.CurrentSession.Replicate(family, ReplicationMode.Exception);
			}

			xFamily.ShowInPos.IfPresent(show => family.ShowInPos = show);

			UpdateNameAndStyle(family, xFamily.Name, xFamily.ButtonText, xFamily.Color);

			UpdateDeletionDate(family, xFamily.DeletionDate);

			// The same order is written for every POS group in GlobalData; with no groups, nothing
			// is written.
			xFamily.Order.IfPresent(order => global.PosGroups.ForEach(g => displayOrderDAO.SetFamilyPriority(g.Id, family, order)));

			UnitOfWork.CurrentSession.Flush();
			UnitOfWork.CurrentSession.Evict(family);
		}

		/// <summary>
		/// Parent links are set only after every item is saved, since UpdateParentFamilies asserts
		/// that each imported family is already in the database.
		/// </summary>
		protected override XmlImportResult AfterSaveItems(System.Collections.Generic.IEnumerable<XFamily> items, GlobalData global)
		{
			return UpdateParentFamilies(items);
		}

		protected override Func<XFamily, dynamic> SortExpression
		{
			get { return x => x.DeletionDate.IsPresent && x.DeletionDate.HasValue ? x.DeletionDate.Value : DateTime.MaxValue; }
		}

		private XmlImportResult UpdateParentFamilies(System.Collections.Generic.IEnumerable<XFamily> families)
		{
			// Loads every family once so parent lookups search this list rather than the session;
			// a parent may come from this import or may already exist.
			var families2 = UnitOfWork.CurrentSession.QueryOver<Family>().List();

			foreach (var each in families)
			{
				try
				{
					var family = families2.SingleOrDefault(x => x.Id == each.Id);

					DBC.Check
						.Assert(family != null, "Al asignar familias padre ya deberían estar guardadas todas las familias en la base de datos");

					if (each.ParentFamilyId.IsPresent)
					{
						if (!each.ParentFamilyId.HasValue)
						{
							family.ParentFamily = Family.Null;
						}
						else
						{
							var parentFamily = families2.SingleOrDefault(x => x.Id == each.ParentFamilyId.Value);

							if (parentFamily == null)
							{
								throw new ArgumentException(Localize.Text(Res.Msg.MSG_INVALID_PARENT_FAMILY_ID, each.Id, each.Name, each.ParentFamilyId.Value));
							}

							family.ParentFamily = parentFamily;
							// The child takes its parent's MajorGroup.
							family.MajorGroup = parentFamily.MajorGroup;
						}
					}
				}
				catch (Exception ex)
				{
					// The first failing family stops the loop and makes the whole result a
					// failure; families after it get no parent update.
					var errorMsg = Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_FAMILY, each.Id, each.Name);
					logger.Error(errorMsg, ex);
					return XmlImportResult.Failure(errorMsg, ex);
				}
			}

			// Checks every family in the database, not only the imported ones. For example, with A
			// under B and C under A, A has both a parent and a child and fails, which keeps the
			// tree two levels deep.
			foreach (var family in families2)
			{
				if (family.ParentFamily != Family.Null)
				{
					var hasChildrenFamilies = families2.Any(x => x.ParentFamily == family);

					if (hasChildrenFamilies == true)
					{
						return XmlImportResult.Failure(Localize.Text(Res.Msg.MSG_CANNOT_SET_AS_PARENT_FAMILY_BECAUSE_IT_HAS_CHILDREN, family.Id, family.Name));
					}
				}
			}

			return XmlImportResult.Valid();
		}
	}
}
