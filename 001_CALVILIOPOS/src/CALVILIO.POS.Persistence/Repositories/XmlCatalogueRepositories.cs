using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Persistence.Repositories
{
    /// <summary>
    /// A catalogue that ships with the programs as an XML file (an XmlSerializer array) beside this
    /// assembly, not in the database; a missing file is an empty catalogue.
    /// </summary>
    public abstract class XmlCatalogueRepository<T>
    {
        private readonly string fileName;

        protected XmlCatalogueRepository(string fileName)
        {
            this.fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
        }

        public IList<T> FindAll()
        {
            if (!File.Exists(fileName))
                return new List<T>();
            using (var stream = File.OpenRead(fileName))
                return ((T[])new XmlSerializer(typeof(T[])).Deserialize(stream)).ToList();
        }
    }

    /// <summary>The ESC/POS printer configurations (columns per line) a template can be made for, in EscPosTemplateConfigurations.xml.</summary>
    public class XmlEscPosTemplateConfigurationRepository : XmlCatalogueRepository<TemplateConfiguration>, IEscPosTemplateConfigurationRepository
    {
        public XmlEscPosTemplateConfigurationRepository() : base("EscPosTemplateConfigurations.xml")
        {
        }

        public TemplateConfiguration FindById(global::System.Guid id)
        {
            return FindAll().FirstOrDefault(x => x.Id == id);
        }
    }

    /// <summary>The RDL report bodies (file, description and paper) a template can use, in RdlBodies.xml.</summary>
    public class RdlBodyRepository : XmlCatalogueRepository<RdlBody>, IRdlBodyRepository
    {
        public RdlBodyRepository() : base("RdlBodies.xml")
        {
        }

        public RdlBody FindByFileName(string fileName)
        {
            return FindAll().FirstOrDefault(x => string.Equals(x.FileName, fileName, global::System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
