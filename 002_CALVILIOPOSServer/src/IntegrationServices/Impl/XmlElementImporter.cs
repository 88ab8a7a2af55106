/*
 * Imports one named section of an XML document into the database, with subclasses supplying the
 * element name, the parsing of each child element and the saving of each item. ImportFrom
 * validates the section against an embedded XSD, parses and sorts all child elements into TXItem
 * values, then saves them one by one with a shared GlobalData. GlobalData fetches reference
 * entities (warehouse, settings, VATs, families and others) from the current NHibernate session
 * only when first requested. It evicts them all on disposal. Validation, parsing and saving each
 * stop at the first failure and return it as an XmlImportResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using CALVILIO.Common;
using DBC = CALVILIO.Common.DBC;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Server.IntegrationServices.Xsd;
using CALVILIO.Stack.Persistence;
using NHibernate;
using NHibernate.Linq;
using NHibernate.Transform;
using log4net;
using Localize = CALVILIO.POS.Common.Localization.Localize;
using Res = CALVILIO.POS.Common.Localization.Res;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
	/// <typeparam name="TXItem">"Xml Item", tipo temporal XML que contiene los datos en XML y no tiene por qué coincidir con el tipo de la entidad</typeparam>
	public abstract class XmlElementImporter<TXItem> : IXmlElementImporter
	{
		#region Class GlobalData
		
		/// <summary>
		/// Lookup data shared by every SaveItem call in one import run; it is created and disposed
		/// inside ImportFrom, so cached entities never outlive a single import.
		/// </summary>
		protected class GlobalData : IDisposable
		{
			/// <summary>
			/// Records every entity fetched through AddToLoaded so that Dispose can detach them
			/// from the session.
			/// </summary>
			private readonly List<object> loadedEntities = new List<object>();

			//caching stuff
			private readonly CALVILIO.POS.Common.Lazy<Warehouse> defaultWarehouse;
			private readonly CALVILIO.POS.Common.Lazy<SystemSettings> systemSettings;
			private readonly CALVILIO.POS.Common.Lazy<UserProfile> defaultUserProfile;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<Family>> families;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<Vat>> vats;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<PriceList>> priceLists;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<PosGroup>> posGroups;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<User>> users;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<Pos>> posList;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<PaymentMethod>> paymentMethods;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<SizeGroup>> sizeGroups;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<ColorGroup>> colorGroups;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<Serie>> series;
			private readonly CALVILIO.POS.Common.Lazy<IEnumerable<Offer>> offers;

			/// <summary>
			/// No query runs here; each factory is only wrapped and handed to a Lazy, so a lookup
			/// an importer never touches costs nothing.
			/// </summary>
			public GlobalData()
			{
				defaultWarehouse = new CALVILIO.POS.Common.Lazy<Warehouse>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<Warehouse>()
					 .Where(x => x.DeletionDate == null).Take(1).SingleOrDefault()));
				
				// Single throws unless exactly one SystemSettings row exists.
				systemSettings = new CALVILIO.POS.Common.Lazy<SystemSettings>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<SystemSettings>().List().Single()));
				
				// The first AdminProfile found serves as the default profile; First throws when
				// there is none.
				defaultUserProfile = new CALVILIO.POS.Common.Lazy<UserProfile>(AddToLoaded<UserProfile>((() => UnitOfWork.CurrentSession.Query<AdminProfile>().First())));

				families = new CALVILIO.POS.Common.Lazy<IEnumerable<Family>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<Family>().List().AsEnumerable()));

				users = new CALVILIO.POS.Common.Lazy<IEnumerable<User>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<User>().List().AsEnumerable()));
				
				paymentMethods = new CALVILIO.POS.Common.Lazy<IEnumerable<PaymentMethod>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<PaymentMethod>().List().AsEnumerable()));

				series = new CALVILIO.POS.Common.Lazy<IEnumerable<Serie>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<Serie>().List().AsEnumerable()));

				posList = new CALVILIO.POS.Common.Lazy<IEnumerable<Pos>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<Pos>().List().AsEnumerable()));

				// DistinctRootEntity collapses the repeated root rows that joined collections can
				// produce, so each price list appears once.
				priceLists = new CALVILIO.POS.Common.Lazy<IEnumerable<PriceList>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<PriceList>().TransformUsing(Transformers.DistinctRootEntity).List().AsEnumerable()));

				vats = new CALVILIO.POS.Common.Lazy<IEnumerable<Vat>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<Vat>().List().AsEnumerable()));

				colorGroups = new CALVILIO.POS.Common.Lazy<IEnumerable<ColorGroup>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<ColorGroup>().TransformUsing(Transformers.DistinctRootEntity).List().AsEnumerable()));

				sizeGroups = new CALVILIO.POS.Common.Lazy<IEnumerable<SizeGroup>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<SizeGroup>().TransformUsing(Transformers.DistinctRootEntity).List().AsEnumerable()));

				posGroups = new CALVILIO.POS.Common.Lazy<IEnumerable<PosGroup>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<PosGroup>().List().AsEnumerable()));

				offers = new CALVILIO.POS.Common.Lazy<IEnumerable<Offer>>(AddToLoaded(() => UnitOfWork.CurrentSession.QueryOver<Offer>().List().AsEnumerable()));
			}

			/// <summary>
			/// Wraps a query so that its result is recorded before being returned; a collection
			/// result records each element rather than the collection itself.
			/// </summary>
			private Func<R> AddToLoaded<R>(Func<R> func)
			{
				return () =>
                       	{
							var value = func();
							if (value is IEnumerable)
								loadedEntities.AddRange((value as IEnumerable).Cast<object>());
							else
								loadedEntities.Add(value);
							return value;
                       	};
			}

			/// <summary>
			/// Evicting detaches the cached entities from the session, so later work in the same
			/// session does not keep tracking or flushing these lookups.
			/// </summary>
			public void Dispose()
			{
				foreach (var loadedEntity in loadedEntities)
					UnitOfWork.CurrentSession.Evict(loadedEntity);

				loadedEntities.Clear();
			}

			#region Properties

			/// <summary>
			/// Each property reads its Lazy, so the first access triggers the query.
			/// </summary>
			public Warehouse DefaultWarehouse
			{
				get { return defaultWarehouse.Value; }
			}

			public SystemSettings SystemSettings
			{
				get { return systemSettings.Value; }
			}

			public UserProfile DefaultUserProfile
			{
				get { return defaultUserProfile.Value; }
			}

			public IEnumerable<PaymentMethod> PaymentMethods
			{
				get { return paymentMethods.Value; }
			}

			public IEnumerable<Family> Families
			{
				get { return families.Value; }
			}

			public IEnumerable<Vat> Vats
			{
				get { return vats.Value; }
			}

			public IEnumerable<Serie> Series
			{ 
				get { return series.Value; }
			}

			public IEnumerable<User> Users
			{
				get { return users.Value; }
			}

			public IEnumerable<Pos> PosList
			{
				get { return posList.Value; }
			}

			public IEnumerable<PriceList> PriceLists
			{
				get { return priceLists.Value; }
			}

			public IEnumerable<SizeGroup> SizeGroups
			{
				get { return sizeGroups.Value; }
			}

			public IEnumerable<ColorGroup> ColorGroups
			{
				get { return colorGroups.Value; }
			}

			public IEnumerable<PosGroup> PosGroups
			{
				get { return posGroups.Value; }
			}

			public IEnumerable<Offer> Offers
			{
				get { return offers.Value; }
			}
			#endregion
		}
		
		#endregion

		private readonly ILog logger;
		private readonly IXsdValidator xsdValidator;

		#region AbstractProperties

		/// <summary>
		/// el nombre del elemento raíz en el XML.
		/// </summary>
		protected abstract string ElementName
		{
			get;
		}

		#endregion

		#region AbstractMethods

		/// <summary>
		/// Parsea un elemento XML y lo transforma a la estructura temporal de <typeparamref name="TXItem"/>
		/// </summary>
		protected abstract TXItem GetItem(XElement element);

		/// <summary>
		/// Guarda el elemento en la base de datos.
		/// </summary>
		protected abstract void SaveItem(TXItem xInvoice, GlobalData @global);

		/// <summary>
		/// Formatea el mensaje de error que hay que añadir cuando falla la función "SaveItem".
		/// </summary>
		protected abstract string FormatErrorMessage(TXItem item);

		/// <summary>
		/// a partir de un elemento de TXItem decide según qué propiedad se van a ordenar
		/// todos los elementos de este tipo, de este modo nos aseguramos que si dos elementos
		/// tienen relación padre-hijo primero se insertará el padre.
		/// </summary>
		protected abstract Func<TXItem, object> SortExpression
		{
			get;
		}


		#endregion

		protected XmlElementImporter(IXsdValidator validator, ILog logger)
		{
			this.logger = logger;
			this.xsdValidator = validator;
		}

		#region IXmlElementImporter Members

		public XmlImportResult ValidateFrom(IEnumerable<XElement> elements)
		{
			// SingleOrDefault throws if the input holds more than one element with this name; a
			// missing element means this importer has nothing to do and counts as success.
			XElement element = elements.SingleOrDefault(x => x.Name.LocalName == ElementName);
			if (element == null)
				return XmlImportResult.Valid();

			string schema = GetXsdData();
			
			// The resolver reads embedded resources located by XsdNamespaceLocator, which lets
			// schema includes or imports load from the assembly.
			var validationResult = xsdValidator.Validate(element.ToString(), schema, new EmbeddedResourceXmlResolver(typeof(XsdNamespaceLocator)));
			if (!validationResult.HasErrors && !validationResult.HasWarnings)
				return XmlImportResult.Valid();
			
			// Errors and warnings are merged with Union, which drops identical messages, and each
			// message goes on its own line of the failure text; warnings alone are enough to fail
			// validation.
			StringBuilder errors = validationResult.Errors.Union(validationResult.Warnings).Aggregate(new StringBuilder(), 
				(x, y) => x.AppendLine(y));

			return XmlImportResult.Failure(Localize.Text(Res.Msg.MSG_INVALID_IMPORT_DOCUMENT_FORMAT_RUN_VALIDATION_TOOL, ElementName, errors));
		}

		private string GetXsdData()
		{
			// The schema is the embedded resource named after ElementName plus ".xsd", scoped to
			// the namespace of XsdNamespaceLocator; for an element named Families the resource is
			// Families.xsd in that namespace.
			using (Stream schemaStream = typeof(IXmlIntegrationService).Assembly.GetManifestResourceStream(typeof(XsdNamespaceLocator), ElementName+ ".xsd"))
			{
				DBC.Check.Ensure(schemaStream != null, "Hace falta crear el fichero {0}.xsd con el esquema para validar este nodo xml".F(ElementName));
				using (var reader = new StreamReader(schemaStream))
					return reader.ReadToEnd();
			}
		}

		public XmlImportResult ImportFrom(IEnumerable<XElement> elements)
		{
			// Runs the same XSD check as ValidateFrom before anything is parsed or saved.
			XmlImportResult result = ValidateFrom(elements);
			if (!result.Success)
				return result;

			XElement element = elements.SingleOrDefault(x => x.Name.LocalName == ElementName);
			if (element == null)
				return XmlImportResult.Valid();

			IEnumerable<TXItem> entities;

			result = FromXml(element, out entities);
			if (!result.Success)
				return result;

			// The using block evicts the cached lookups whether saving succeeds, fails or throws.
			using(GlobalData global = new GlobalData())
			{
				// SaveItems stops at the first failing item; items saved before it are not rolled
				// back here.
				result = SaveItems(entities, global);
				if (!result.Success)
					return result;

				// Runs only when every item was saved.
				return AfterSaveItems(entities, global);
			}
		}

		/// <summary>
		/// Hook for work after all items are saved; the default does nothing and reports success.
		/// </summary>
		protected virtual XmlImportResult AfterSaveItems(IEnumerable<TXItem> items, GlobalData global)
		{
			return XmlImportResult.Valid();
		}

		protected XmlImportResult FromXml(XElement element, out IEnumerable<TXItem> entities)
		{
			string message;
			entities = Enumerable.Empty<TXItem>();
			try
			{
				// ToList forces parsing and sorting inside the try, so any exception from GetItem
				// or SortExpression is caught here rather than during a later enumeration.
				entities = element
					.Elements()
					.Select(GetItem)
					.OrderBy(SortExpression)
					.ToList();
				return XmlImportResult.Valid();
			}
			catch (Exception ex)
			{
				// On failure entities stays empty and the error is logged before being returned.
				message = Localize.Text(Res.Msg.MSG_ERROR_WHILE_PARSING_ITEMS, ElementName);
				logger.Error(message, ex);
				return XmlImportResult.Failure(message, ex);
			}
		}

		/// <summary>
		/// Items are saved in the order given, which ImportFrom takes from FromXml, so parents come
		/// before children; the first exception is turned into a failure carrying the subclass's
		/// message.
		/// </summary>
		protected XmlImportResult SaveItems(IEnumerable<TXItem> items, GlobalData global)
		{
			foreach (TXItem item in items)
				try
				{
					SaveItem(item, global);
				}
				catch (Exception ex)
				{
					var message = FormatErrorMessage(item);
					logger.Error(message, ex);
					return XmlImportResult.Failure(message, ex);
				}
			return XmlImportResult.Valid();
		}

		#endregion

		/// <summary>
		/// A missing element and an element present with no value both clear the deletion date, so
		/// omitting it in the XML undeletes the entity; only a present value marks it deleted.
		/// </summary>
		protected void UpdateDeletionDate<S>(LogicalDeletionEntity<S> entity, XOptionalNullable<DateTime> deletionDate) where S : Entity<S>
		{
			if (!deletionDate.IsPresent)
				entity.DeletionDate = null;
			else if (!deletionDate.HasValue)
				entity.DeletionDate = null;
			else
				entity.DeletionDate = deletionDate.Value;
		}

		
		/// <summary>
		/// An explicit style text always wins. Otherwise the style text follows a rename only while
		/// it still equals the current name. For example, with Name "Cafe", Style.Text "Cafe" and
		/// newName "Coffee", the style text becomes "Coffee", but a custom Style.Text "Espresso" is
		/// kept.
		/// </summary>
		protected static void UpdateNameAndStyle(IStylable stylable, string newName, XOptional<string> newStyleText, XOptional<Color> newColor)
		{
			if(newStyleText.IsPresent)
			{
				stylable.Style.Text = newStyleText.Value;
			}
			else if(stylable.Name == stylable.Style.Text)
			{
				stylable.Style.Text = newName;
			}

			// The back colour changes only when a colour is present in the XML; otherwise the
			// existing one is kept.
			newColor.IfPresent(color => stylable.Style.BackColor = color);
			stylable.Name = newName;
		}
	}
}
