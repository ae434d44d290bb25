/*
 * Maps the CMS tables Website, Usr, Page, Content and Menu to classes for LINQ to SQL by
 * attributes, and gives a DataContext whose connection comes from the CMSDB connection string
 * through the provider it names. Only Page has associations: its contents by PageID, and its
 * parent and child pages by ParentPageID. Pages is the one table property; the other tables are
 * reached with GetTable. Each context makes its own connection and shares only the mapping source.
 */
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace ElvoDor.Models.physical
{
    /// <summary>
    /// The CMS database. Its connection is made by the ADO.NET provider that the CMSDB connection
    /// string's providerName names.
    /// </summary>
    public class CMSDBDataContext : DataContext
    {
        /// <summary>
        /// One mapping source for every context of this class, so the attribute mapping is read
        /// once rather than per context.
        /// </summary>
        private static readonly MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// The connection is made unopened; DataContext opens it for each query or SubmitChanges
        /// and closes it after.
        /// </summary>
        public CMSDBDataContext() : base(OpenConfiguredConnection(), mappingSource)
        {
        }

        private static DbConnection OpenConfiguredConnection()
        {
            // A missing CMSDB entry makes settings null and the next line throw; a provider name
            // with no registered factory makes GetFactory throw ArgumentException.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["CMSDB"];
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            return connection;
        }

        public Table<Page> Pages
        {
            get { return GetTable<Page>(); }
        }
    }

    [Table(Name = "Website")]
    public class Website
    {
        /// <summary>
        /// The database makes the ID on insert and SubmitChanges reads it back into the object, as
        /// for every table here.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }

        [Column]
        public string TemplateFolder { get; set; }

        [Column]
        public string TemplateMainFile { get; set; }

        [Column]
        public string ProductionFilePath { get; set; }
    }

    [Table(Name = "Usr")]
    public class Usr
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }

        [Column]
        public string Username { get; set; }

        [Column]
        public int? WebsiteID { get; set; }
    }

    [Table(Name = "Page")]
    public class Page
    {
        /// <summary>
        /// Both sets exist from construction, so Contents and Pages are never null, even for a new
        /// page; their setters Assign into these sets, which Storage names, rather than replacing
        /// them.
        /// </summary>
        private EntitySet<Content> _Contents = new EntitySet<Content>();
        private EntitySet<Page> _Pages = new EntitySet<Page>();
        private EntityRef<Page> _Page1;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }

        [Column]
        public int? WebsiteID { get; set; }

        /// <summary>
        /// Null for a page with no parent, for which Page1 gives null.
        /// </summary>
        [Column]
        public int? ParentPageID { get; set; }

        [Column]
        public int Position { get; set; }

        [Column]
        public string Title { get; set; }

        [Column]
        public string Url { get; set; }

        [Column]
        public string Folder { get; set; }

        [Column]
        public string FullUrl { get; set; }

        [Column]
        public bool InMenu { get; set; }

        [Column]
        public string Keywords { get; set; }

        [Column]
        public string Description { get; set; }

        [Association(Name = "Page_Content", Storage = "_Contents", OtherKey = "PageID")]
        public EntitySet<Content> Contents
        {
            get { return _Contents; }
            set { _Contents.Assign(value); }
        }

        /// <summary>The child pages.</summary>
        [Association(Name = "Page_Page", Storage = "_Pages", OtherKey = "ParentPageID")]
        public EntitySet<Page> Pages
        {
            // Pages and Page1 share the name Page_Page, which makes them the two ends of one
            // relation: Pages holds the rows whose ParentPageID is this ID, Page1 the row whose ID
            // is this ParentPageID.
            get { return _Pages; }
            set { _Pages.Assign(value); }
        }

        /// <summary>The parent page.</summary>
        [Association(Name = "Page_Page", Storage = "_Page1", ThisKey = "ParentPageID", IsForeignKey = true)]
        public Page Page1
        {
            get { return _Page1.Entity; }
            set { _Page1.Entity = value; }
        }
    }

    [Table(Name = "Content")]
    public class Content
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }

        [Column]
        public int PageID { get; set; }

        [Column]
        public string Title { get; set; }

        [Column]
        public string Html { get; set; }

        [Column]
        public string ElementMatchCriteria { get; set; }

        [Column]
        public string AttributeToMatch { get; set; }
    }

    [Table(Name = "Menu")]
    public class Menu
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }

        [Column]
        public int? WebsiteID { get; set; }

        [Column]
        public string ElementMatchCriteria { get; set; }

        [Column]
        public string AttributeToMatch { get; set; }

        [Column]
        public int? StartLevel { get; set; }

        [Column]
        public int? EndLevel { get; set; }
    }
}
