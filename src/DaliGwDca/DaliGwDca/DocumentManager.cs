/*
 * Builds a PDF commissioning report for a DALI gateway device with MigraDoc and saves it through
 * PdfSharpCore. CreateAndSaveDocument is the entry point: CreateAndInitDocument creates the
 * document, one shared header and footer, and a cover section, a section for DALI system 1 and,
 * when a second system is configured, a section for DALI system 2. CreateDocumentContent then
 * fills those sections from the project, the device, the database manager and the virtual and real
 * device managers. SaveDocumentToFile renders to the given path, and ResetDocument clears every
 * document field so each call starts from nothing. The section and the two managers for a system
 * are picked by EnumDaliSystem, so InitSecondDaliSystem must run before CreateAndSaveDocument for
 * system 2 to appear.
 */
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.Extensions;
using Dratalix.CS.KnxEtsAppLibrary;
using Dratalix.CS.KnxEtsAppLibrary.MessageBoxes;
using Dratalix.Knx.Ets.Sdk.Project;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Klasse DocumentManager.
    /// </summary>
    public class DocumentManager : DisposableBase, IDocumentManager, ICanFireDebugMsgEvent
    {
        #region Private Members
        /// <summary>
        /// Logger used by SaveDocumentToFile for start and end messages and by LogDebugMsg.
        /// </summary>
        private readonly ILogger m_log;
        private readonly IProject m_project;
        /// <summary>
        /// Read while the document is built (header text, main heading, device info table), so
        /// assigning a new device through the Device property changes only reports built
        /// afterwards.
        /// </summary>
        private IDevice m_device;
        /// <summary>
        /// Queried only by FillDaliSystem, to decide whether a system gets its device tables or
        /// only a central-control hint.
        /// </summary>
        private IDatabaseManager m_databaseManager;
        /// <summary>
        /// Managers for DALI system 1 are readonly and set once by a constructor; a null value here
        /// fails with a NullReferenceException when the system 1 tables call into it.
        /// </summary>
        private readonly IDaliVirtualDeviceManager m_VirtualDaliDeviceManager1;
        private readonly IDaliRealDeviceManager m_RealDaliDeviceManager1;
        /// <summary>
        /// Managers for DALI system 2 stay writable so InitSecondDaliSystem can supply them after
        /// construction; both null means a single-system report.
        /// </summary>
        private IDaliVirtualDeviceManager m_VirtualDaliDeviceManager2;
        private IDaliRealDeviceManager m_RealDaliDeviceManager2;
        /// <summary>
        /// Document, header, footer and section fields exist only during CreateAndSaveDocument;
        /// ResetDocument sets them to null before and after, so they are null between calls.
        /// </summary>
        private Document m_ConfigDocument;
        /// <summary>
        /// Built once per document and cloned into every section by CreateSection, so it must be
        /// assigned before the first CreateSection call.
        /// </summary>
        private HeaderFooter m_Header;
        private HeaderFooter m_Footer;
        private Section m_SectionCover;
        /// <summary>
        /// Each system section is created in CreateAndInitDocument and later looked up by
        /// GetSectionForDaliSystem when its tables are added.
        /// </summary>
        private Section m_SectionDali1;
        private Section m_SectionDali2;
        /// <summary>
        /// Folder named Images next to the assembly; MakeImagePath joins image file names to it.
        /// </summary>
        private readonly string m_sImagePath;
        #endregion

        #region Public Member
        public IDevice Device { get => m_device; set => m_device = value; }

        public IProject Project { get => m_project; }
        #endregion

        #region Private Properties
        /// <summary>
        /// True only when both system 2 managers are set; with just one of them set, no system 2
        /// section is created or filled.
        /// </summary>
        private bool HasSecondDaliSystem
        {
            // CreateAndInitDocument and CreateDocumentContent both test this, so a section for
            // system 2 exists exactly when it is filled.
            get { return m_VirtualDaliDeviceManager2 != null && m_RealDaliDeviceManager2 != null; }
        }
        #endregion

        #region Events
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentManager" /> class.
        /// </summary>
        public DocumentManager(ILogger _log, IProject _project, IDevice _device, IDatabaseManager _databaseManager, 
                               IDaliVirtualDeviceManager _virtualDaliDeviceManager1, IDaliRealDeviceManager _realDaliDeviceManager1,
                               IDaliVirtualDeviceManager _virtualDaliDeviceManager2, IDaliRealDeviceManager _realDaliDeviceManager2)
        {
            // Dependencies are stored as given without null checks; problems with them show up
            // only when the document is built.
            m_log = _log;
            m_project = _project;
            m_device = _device;
            m_databaseManager = _databaseManager;
            m_VirtualDaliDeviceManager1 = _virtualDaliDeviceManager1;
            m_RealDaliDeviceManager1 = _realDaliDeviceManager1;
            m_VirtualDaliDeviceManager2 = _virtualDaliDeviceManager2;
            m_RealDaliDeviceManager2 = _realDaliDeviceManager2;
            // Computed once per instance; the images for header, legend and state columns are all
            // resolved against this folder.
            m_sImagePath = Path.Combine(CSHelper.GetDirectoryFromAssembly(), "Images");
            // Sets the static image loader of MigraDoc/PdfSharpCore for the whole process, so
            // ImageSource.FromFile can read the PNG files; each new instance assigns it again.
            ImageSource.ImageSourceImpl = new PdfSharpCore.Utils.ImageSharpImageSource<SixLabors.ImageSharp.PixelFormats.Rgba32>();
            // No document is built here; the fields stay null until CreateAndSaveDocument builds a
            // new document.
            ResetDocument();
        }

        /// <summary>
        /// Single-system overload: passes null for both system 2 managers, so HasSecondDaliSystem
        /// is false until InitSecondDaliSystem supplies them.
        /// </summary>
        public DocumentManager(ILogger _log, IProject _project, IDevice _device, IDatabaseManager _databaseManager, 
                               IDaliVirtualDeviceManager _virtualDaliDeviceManager1, IDaliRealDeviceManager _realDaliDeviceManager1)
            : this(_log, _project, _device, _databaseManager, 
                   _virtualDaliDeviceManager1, _realDaliDeviceManager1, 
                   null, null)
        {
        }

        /// <summary>
        /// Sets or replaces the system 2 managers; sections are created per CreateAndSaveDocument
        /// call, so this takes effect with the next report, and passing null for either one turns
        /// system 2 off again.
        /// </summary>
        public void InitSecondDaliSystem(IDaliVirtualDeviceManager _virtualDaliDeviceManager2, IDaliRealDeviceManager _realDaliDeviceManager2)
        {
            m_VirtualDaliDeviceManager2 = _virtualDaliDeviceManager2;
            m_RealDaliDeviceManager2 = _realDaliDeviceManager2;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Runs its cleanup once; the disposing branch detaches handlers and drops the document
        /// reference before the base class does its own cleanup.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                return; // Bereits disposed => Abbruch, dieser Block darf nur einmal aufgerufen werden.
            }

            if (_fDisposing)
            {
                // Handlers are detached first so no member can call back into this instance while
                // it is being torn down.
                UnregisterEventHandlerOfMembers();

                // Only the reference is dropped; the document object holds no resources that need
                // explicit release here.
                if (m_ConfigDocument != null)
                {
                    m_ConfigDocument = null;
                }
            }

            // Basisklasse um Abmelden der Eventhandler, Aufruf des Garbage Collectors, etc, bitten
            base.Dispose(_fDisposing);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Registers member event handlers; CreateAndSaveDocument does not check whether Init has
        /// run.
        /// </summary>
        public void Init()
        {
            RegisterEventHandlerOfMembers();
        }
        #endregion

        #region Private Methods

        #region Event Handling
        /// <summary>
        /// Eventhandler von Membervariablen an dieser DocumentManager-Instanz melden.
        /// </summary>
        private void RegisterEventHandlerOfMembers()
        {
            // Vorher alle Eventhandler abmelden, falls die  Eventhandler schon mal registriert waren
            // oder diese Objektinstanz bereits registiert war.
            UnregisterEventHandlerOfMembers();
        }

        /// <summary>
        /// Eventhandler von Membervariablen an dieser DocumentManager-Instanz abmelden.
        /// </summary>
        private void UnregisterEventHandlerOfMembers()
        {
        }
        #endregion

        #region PDF-Create-Methods

        /// <summary>
        /// Creates the document.
        /// </summary>
        /// <returns></returns>
        private Document CreateDocument()
        {
            // Create a new MigraDoc document
            Document _document = new Document();

            // document define styles
            Styles.DefineStyles(_document);

            // Styles.DefineStyles registers the named styles that paragraphs later refer to by
            // string (Normal, Heading1 to Heading3, Legend, TextNormalBold, TextNormalCenterd,
            // TextSpaced1 and others), so a new style name used below must be defined there as
            // well.
            return _document;
        }

        /// <summary>
        /// Creates a section.
        /// </summary>
        /// <returns></returns>
        private Section CreateSection()
        {
            // Add a section and add header and footer
            Section _section = new Section();

            // clone header and add it to section
            _section.Headers.Primary = m_Header.Clone();

            // clone footer and add it to section
            _section.Footers.Primary = m_Footer.Clone();

            // Each section gets its own clones of the shared header and footer, so m_Header and
            // m_Footer must already exist; the 25mm top margin applies to every section that holds
            // the header table.
            _section.PageSetup.TopMargin = "25mm";
            // The section is appended to the document as soon as it is created, so the order of
            // CreateSection calls (cover, DALI 1, DALI 2) fixes page order regardless of the order
            // in which sections are filled.
            m_ConfigDocument.Add(_section);

            return _section;
        }

        /// <summary>
        /// Creates the headline.
        /// </summary>
        /// <returns></returns>
        private void CreateHeadline(Section _section, string _sHeadline, string _sStyle)
        {
            // A headline is just a styled paragraph appended to the section; its look comes
            // entirely from the style name.
            _section.AddParagraph(_sHeadline, _sStyle);
        }

        /// <summary>
        /// Creates the header.
        /// </summary>
        /// <returns></returns>
        private HeaderFooter CreateHeader(string _sHeaderText, string _sHeaderImage)
        {
            // Create a Header
            HeaderFooter _headerFooter = new HeaderFooter();

            // Create a table
            Table _table = new Table();
            // Three columns of 135mm, 5mm and 20mm, 160mm in total: device text on the left, an
            // empty spacer, and the logo on the right.
            _table.AddColumn("135mm").Format.Alignment = ParagraphAlignment.Left;
            _table.AddColumn("5mm").Format.Alignment = ParagraphAlignment.Center;
            _table.AddColumn("20mm").Format.Alignment = ParagraphAlignment.Right;
            // The header holds a single row.
            Row _row = _table.AddRow();
            // Bottom alignment lines up the text baseline with the lower edge of the logo, which
            // is taller than one line of text.
            _row.VerticalAlignment = VerticalAlignment.Bottom;

            // create paragraph 1 with text
            Paragraph _paragraph1 = new Paragraph();
            _paragraph1.Format.Alignment = ParagraphAlignment.Left;
            // The text comes from CreateAndInitDocument, already cut to 44 characters by Truncate
            // there, which keeps it inside the 135mm column.
            _paragraph1.AddText(_sHeaderText);

            // add paragraph 1 to cell 1
            _row.Cells[0].Add(_paragraph1.Clone());

            // create paragraph 2 with text
            Paragraph _paragraph2 = new Paragraph();
            _paragraph2.Format.Alignment = ParagraphAlignment.Center;
            // Empty paragraph only fills the 5mm spacer cell.
            _paragraph2.AddText("");

            // add paragraph 2 to cell 2
            _row.Cells[1].Add(_paragraph2.Clone());

            // create paragraph 3 with image
            Paragraph _paragraph3 = new Paragraph();
            _paragraph3.Format.Alignment = ParagraphAlignment.Right;
            // The image file name is resolved against the Images folder; the file is read when the
            // document is rendered.
            Image _image = _paragraph3.AddImage(ImageSource.FromFile(MakeImagePath(_sHeaderImage)));
            // Only the height is set, so the width follows the image's aspect ratio.
            _image.Height = "8.5mm";

            // and add paragraph 3 to cell 3
            _row.Cells[2].Add(_paragraph3.Clone());

            // and add table to header
            _headerFooter.Add(_table);

            // return complete header
            return _headerFooter;
        }
            
        /// <summary>
        /// Creates the footer.
        /// </summary>
        /// <returns></returns>
        private HeaderFooter CreateFooter()
        {
            // Create a Footer
            HeaderFooter _headerFooter = new HeaderFooter();

            // Create a table
            Table _table = new Table();
            // Three 53mm columns (159mm) hold date, time and page counter from left to right.
            _table.AddColumn("53mm").Format.Alignment = ParagraphAlignment.Left;
            _table.AddColumn("53mm").Format.Alignment = ParagraphAlignment.Center;
            _table.AddColumn("53mm").Format.Alignment = ParagraphAlignment.Right;
            // One row; cells 0 to 2 get the date, time and page paragraphs in that order.
            Row _row = _table.AddRow();

            // create paragraph 1 with date
            Paragraph _paragraph1 = new Paragraph();
            _paragraph1.Format.Alignment = ParagraphAlignment.Left;
            // A date field is filled in at render time, so the footer shows when the PDF was
            // rendered rather than when the content was built.
            _paragraph1.AddDateField("dd. MMMMMMMMMMMMMMMMMMMM yyyy");

            // add paragraph 1 to cell 1
            _row.Cells[0].Add(_paragraph1.Clone());

            // create paragraph 2 with time
            Paragraph _paragraph2 = new Paragraph();
            _paragraph2.Format.Alignment = ParagraphAlignment.Center;
            // Same date field with only hours and minutes, in 24-hour form because of HH.
            _paragraph2.AddDateField("HH:mm");

            // add paragraph 2 to cell 2
            _row.Cells[1].Add(_paragraph2.Clone());

            // create paragraph 3 with pagectr
            Paragraph _paragraph3 = new Paragraph();
            _paragraph3.Format.Alignment = ParagraphAlignment.Right;
            // Page field, slash, total-page field render as for example "3/7" on the third of
            // seven pages; both numbers are resolved at render time.
            _paragraph3.AddPageField();
            _paragraph3.AddText("/");
            _paragraph3.AddNumPagesField();

            // and add paragraph 3 to cell 3
            _row.Cells[2].Add(_paragraph3.Clone());

            // and add table to header
            _headerFooter.Add(_table);

            // return complete footer
            return _headerFooter;
        }

        /// <summary>
        /// Strings to paragraph.
        /// </summary>
        /// <returns></returns>
        private Paragraph StringToParagraph(string _sText, string _sStyle)
        {
            // Wraps one string in one Text element under the given style; the caller's style name
            // must exist in the style set.
            Paragraph _paragraph = new Paragraph()
            {
                Style = _sStyle
            };
            // The text is added as a single run, so a line break in the string is not turned into
            // a paragraph line break here.
            Text _text = new Text(_sText);
            _paragraph.Add(_text);

            // Returned unattached, so the caller decides whether it goes into a section or is
            // cloned into a table cell.
            return _paragraph;
        }

        /// <summary>
        /// Strings to paragraph.
        /// </summary>
        /// <returns></returns>
        private Paragraph StringListToParagraph(List<string> _liStrings, string _sStyle)
        {
            // Puts every string on its own line inside one paragraph, which is how one table cell
            // can show two names.
            Paragraph _paragraph = new Paragraph();
            _paragraph.Style = _sStyle;

            // The counter stops a line break after the last entry: for ["A", "B"] the counter is 1
            // < 2 after "A" and adds a break, then 2 after "B" and adds none. An empty list yields
            // an empty styled paragraph.
            int _iItemCounter = 0;
            foreach (string _sString in _liStrings)
            {
                _iItemCounter++;
                Text _text = new Text(_sString);
                _paragraph.Add(_text);
                if (_iItemCounter < _liStrings.Count)
                {
                    // AddLineBreak keeps the lines in one paragraph, so they share spacing and
                    // style.
                    _paragraph.AddLineBreak();
                }
            }
            return _paragraph;
        }

        /// <summary>
        /// Date time to paragraph.
        /// </summary>
        /// <returns></returns>
        private Paragraph DateTimeToParagraph(string _sFormat, string _sStyle)
        {
            Paragraph _paragraph = new Paragraph()
            {
                Style = _sStyle
            };
            // The format is applied when the PDF is rendered, as in the footer.
            _paragraph.AddDateField(_sFormat);

            return _paragraph;
        }

        /// <summary>
        /// Commissioning state to text paragraph
        /// </summary>
        /// <param name="_eCommissioningState">The enumeration commissioning state.</param>
        /// <param name="_sStyle">The style.</param>
        /// <returns></returns>
        private Paragraph CommissioningStateToTextParagraph(EnumDaliDeviceCommissioningState _eCommissioningState, string _sStyle)
        {
            string _sText = " ???";
            // Text mapping: commissioned gives sToolTipCommissioned, commissioning required gives
            // sToolTipAssigned, not commissioned gives sToolTipNotAssigned; any other value
            // throws.
            switch (_eCommissioningState)
            {
                case EnumDaliDeviceCommissioningState.dcsCommissioned:
                    _sText = Properties.Resources.sToolTipCommissioned;
                    break;

                case EnumDaliDeviceCommissioningState.dcsCommissioningRequired:
                    _sText = Properties.Resources.sToolTipAssigned;
                    break;

                case EnumDaliDeviceCommissioningState.dcsNotCommissioned:
                    _sText = Properties.Resources.sToolTipNotAssigned;
                    break;

                default:
                    // An enum value outside the three handled ones fails at once instead of
                    // printing a placeholder.
                    throw new System.ComponentModel.InvalidEnumArgumentException(nameof(_eCommissioningState), (int)_eCommissioningState, typeof(EnumDaliDeviceCommissioningState));
            }

            Paragraph _paragraph = new Paragraph()
            {
                Style = _sStyle
            };
            // Used for the legend's description column, so the legend text matches these three
            // resources.
            _paragraph.AddText(_sText);

            return _paragraph;
        }

        /// <summary>
        /// Commissioning state to image paragraph
        /// </summary>
        /// <param name="_eCommissioningState">The enumeration commissioning state.</param>
        /// <param name="_sStyle">The style.</param>
        /// <returns></returns>
        private Paragraph CommissioningStateToImageParagraph(EnumDaliDeviceCommissioningState _eCommissioningState, string _sStyle)
        {
            string _sText = " ???";
            // Chooses an icon file and a short text marker per state: commissioned gives
            // Commissioned.png with " +", commissioning required gives Assigned.png with " /", not
            // commissioned gives NotCommissioned.png with " -".
            string _sFile = MakeImagePath("DocumentationLogo.png");
            switch (_eCommissioningState)
            {
                case EnumDaliDeviceCommissioningState.dcsCommissioned:
                    _sFile = MakeImagePath("Commissioned.png");
                    _sText = " +";
                    break;

                case EnumDaliDeviceCommissioningState.dcsCommissioningRequired:
                    _sFile = MakeImagePath("Assigned.png");
                    _sText = " /";
                    break;

                case EnumDaliDeviceCommissioningState.dcsNotCommissioned:
                    _sFile = MakeImagePath("NotCommissioned.png");
                    _sText = " -";
                    break;

                default:
                    // Any other state value throws, as in the text variant.
                    throw new System.ComponentModel.InvalidEnumArgumentException(nameof(_eCommissioningState), (int)_eCommissioningState, typeof(EnumDaliDeviceCommissioningState));
            }

            Paragraph _paragraph = new Paragraph()
            {
                Style = _sStyle
            };
            // The icon is scaled to 3mm height to fit a table row, and the marker text follows it
            // in the same paragraph.
            Image _image = _paragraph.AddImage(ImageSource.FromFile(_sFile));
            _image.Height = "3mm";
            _paragraph.AddText(_sText);

            return _paragraph;
        }

        /// <summary>
        /// The device state to text paragraph
        /// </summary>
        /// <param name="_eDeviceState">The enumeration DALI device state.</param>
        /// <param name="_eCommissioningState">The enumeration commissioning state.</param>
        /// <param name="_sStyle">The style.</param>
        /// <returns></returns>
        public Paragraph DeviceStateToTextParagraph(EnumDaliDeviceState _eDeviceState, EnumDaliDeviceCommissioningState _eCommissioningState, string _sStyle)
        {
            // Commissioning state takes priority over device state: a commissioned device shows
            // the commissioned text whether it is assigned or not.
            string _sText = " ???";
            switch (_eDeviceState)
            {
                // Not assigned and not commissioned shows sToolTipNotAssigned; assigned and not
                // commissioned shows sToolTipAssigned.
                case EnumDaliDeviceState.dsNotAssigned:
                    if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
                    {
                        _sText = Properties.Resources.sToolTipCommissioned;
                    }
                    else
                    {
                        _sText = Properties.Resources.sToolTipNotAssigned;
                    }
                    break;

                case EnumDaliDeviceState.dsAssigned:
                    if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
                    {
                        _sText = Properties.Resources.sToolTipCommissioned;
                    }
                    else
                    {
                        _sText = Properties.Resources.sToolTipAssigned;
                    }
                    break;

                default:
                    // Device states other than the two handled ones throw, whatever the
                    // commissioning state is.
                    throw new System.ComponentModel.InvalidEnumArgumentException(nameof(_eDeviceState), (int)_eDeviceState, typeof(EnumDaliDeviceState));
            }

            Paragraph _paragraph = new Paragraph()
            {
                Style = _sStyle
            };
            _paragraph.AddText(_sText);

            return _paragraph;
        }

        /// <summary>
        /// Device state to image paragraph
        /// </summary>
        /// <param name="_eDeviceState">The enumeration DALI device state.</param>
        /// <param name="_eCommissioningState">The enumeration commissioning state.</param>
        /// <param name="_sStyle">The style.</param>
        /// <returns></returns>
        public Paragraph DeviceStateToImageParagraph(EnumDaliDeviceState _eDeviceState, EnumDaliDeviceCommissioningState _eCommissioningState, string _sStyle)
        {
            // Same decision as the text variant, mapped to icons: dsAssigned with commissioning
            // required gives Assigned.png and " /", while dsNotAssigned with that state gives
            // NotCommissioned.png and " -".
            string _sText = " ???";
            string _sFile = MakeImagePath("DocumentationLogo.png");
            switch (_eDeviceState)
            {
                case EnumDaliDeviceState.dsNotAssigned:
                    if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
                    {
                        // Commissioned wins for both device states, so the icon matches what the
                        // legend lists for a commissioned entry.
                        _sFile = MakeImagePath("Commissioned.png"); 
                        _sText = " +";
                    }
                    else
                    {
                        // Any commissioning state other than commissioned falls into this branch
                        // for a not-assigned device.
                        _sFile = MakeImagePath("NotCommissioned.png");
                        _sText = " -";
                    }
                    break;

                case EnumDaliDeviceState.dsAssigned:
                    if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
                    {
                        _sFile = MakeImagePath("Commissioned.png");
                        _sText = " +";
                    }
                    else
                    {
                        _sFile = MakeImagePath("Assigned.png");
                        _sText = " /";
                    }
                    break;

                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException(nameof(_eDeviceState), (int)_eDeviceState, typeof(EnumDaliDeviceState));
            }

            Paragraph _paragraph = new Paragraph()
            {
                Style = _sStyle
            };
            // Same 3mm icon and trailing marker as CommissioningStateToImageParagraph, so legend
            // rows and table cells look alike.
            Image _image = _paragraph.AddImage(ImageSource.FromFile(_sFile));
            _image.Height = "3mm";
            _paragraph.AddText(_sText);

            return _paragraph;
        }

        /// <summary>
        /// Creates the string table with specified column sizes, border-color and content of strings.
        /// </summary>
        /// <returns></returns>
        private Table CreateStringTable(List<string> liColumnSizes, Color _colBorder, List<List<string>> _liContent)
        {
            // create table
            Table _table = new Table();
            // Border colour is set on the whole table; the device info and legend tables pass
            // black here.
            _table.Borders.Color = _colBorder;
            // KeepTogether asks the renderer to keep all rows on one page where possible.
            _table.KeepTogether = true;
         
            // One left-aligned column per size string, in list order; the column count is fixed
            // before any row is added.
            foreach (string _sColumnSize in liColumnSizes)
            {
                _table.AddColumn(_sColumnSize).Format.Alignment = ParagraphAlignment.Left;
            }

            foreach (List<string> _liRow in _liContent)
            {
                // add a row
                Row _row = _table.AddRow();
                // Cells are filled from the left; a row with fewer strings than columns leaves the
                // remaining cells empty.
                int iCountCell = 0;
                foreach (string _sRow in _liRow)
                {
                    // Strings beyond the column count are dropped: with two columns, a row of
                    // three strings keeps only the first two.
                    if (iCountCell < _table.Columns.Count)
                    {
                        Paragraph _paragraph = new Paragraph();
                        _paragraph.Format.Alignment = ParagraphAlignment.Left;
                        Text _text = new Text(_sRow);
                        _paragraph.Add(_text);
                        // A clone of the paragraph is added to the cell.
                        _row.Cells[iCountCell].Add(_paragraph.Clone());
                        iCountCell++;
                    }
                }
            }
            return _table;
        }

        /// <summary>
        /// Creates the paragraph table with specified column sizes, border-color and content of paragraphs.
        /// </summary>
        /// <returns></returns>
        private Table CreateParagraphTable(List<string> liColumnSizes, Color _colBorder, List<List<Paragraph>> _liContent)
        {
            // create table
            Table _table = new Table();
            // Same layout rules as CreateStringTable, but the caller supplies finished paragraphs
            // with their own styles, images or fields.
            _table.Borders.Color = _colBorder;
            _table.KeepTogether = true;
         
            foreach (string _sColumnSize in liColumnSizes)
            {
                _table.AddColumn(_sColumnSize).Format.Alignment = ParagraphAlignment.Left;
            }

            foreach (List<Paragraph> _liRow in _liContent)
            {
                // add a row
                Row _row = _table.AddRow();
                int iCountCell = 0;
                foreach (Paragraph _paragraph in _liRow)
                {
                    // Extra paragraphs beyond the column count are skipped, and short rows leave
                    // trailing cells empty.
                    if (iCountCell < _table.Columns.Count)
                    {
                        // The cell receives a clone, so the same Paragraph instance can be used in
                        // more than one row or table.
                        _row.Cells[iCountCell].Add(_paragraph.Clone());
                        iCountCell++;
                    }
                }
            }
            return _table;
        }

        /// <summary>
        /// Three label/value rows for the cover: project name, print date and print time. The date
        /// and time values are render-time fields, not fixed strings.
        /// </summary>
        private List<List<Paragraph>> GetCommomInfoContent()
        {
            List<List<Paragraph>> _liContent = new List<List<Paragraph>>();

            /* Content of line 1 */
            string _sLine = Properties.Resources.sDocTxtProject + ":";
            // The first row uses the Spaced1 styles and the following rows Spaced2, so spacing can
            // differ for the first line of the block.
            Paragraph _parLine1Col1 = StringToParagraph(_sLine, "TextBoldSpaced1");
            // Project name is taken as is, with no truncation.
            _sLine = m_project.Name;
            Paragraph _parLine1Col2 = StringToParagraph(_sLine, "TextSpaced1");
            _liContent.Add(new List<Paragraph> { _parLine1Col1, _parLine1Col2 });

            /* Content of line 2 */
            _sLine = Properties.Resources.sDocTxtPrintDate + ":";
            Paragraph _parLine2Col1 = StringToParagraph(_sLine, "TextBoldSpaced2");
            // Uses the same date format as the footer, so both print the same date for one render.
            Paragraph _parLine2Col2 = DateTimeToParagraph("dd. MMMMMMMMMMMMMMMMMMMM yyyy", "TextSpaced2");
            _liContent.Add(new List<Paragraph> { _parLine2Col1, _parLine2Col2 });

            /* Content of line 3 */
            _sLine = Properties.Resources.sDocTxtPrintTime + ":";
            Paragraph _parLine3Col1 = StringToParagraph(_sLine, "TextBoldSpaced2");
            Paragraph _parLine3Col2 = DateTimeToParagraph("HH:mm", "TextSpaced2");
            _liContent.Add(new List<Paragraph> { _parLine3Col1, _parLine3Col2 });
            // Two paragraphs per row, matching the two column sizes in liCOLUMN_SIZES_COMMON_INFO.
            return _liContent;
        }

        private void CreateTableCommonInfo(Section _section)
        {
            // The table is framed by empty paragraphs before and after it, which give blank space
            // around it on the cover.
            List<List<Paragraph>> _liContent = GetCommomInfoContent();

            /* Border color */
            Color _colBorder = MigraDocCore.DocumentObjectModel.Colors.Transparent;

            /* Line break */
            _section.AddParagraph();

            // Transparent borders make it read as an aligned label/value list rather than a grid.
            _section.Add(CreateParagraphTable(DocumentConstants.liCOLUMN_SIZES_COMMON_INFO, _colBorder, _liContent));

            /* Line break */
            _section.AddParagraph();
        }

        /// <summary>
        /// Eight name/value rows describing the device; every row has exactly two strings to match
        /// the two device-info columns.
        /// </summary>
        private List<List<string>> GetDeviceInfoContent()
        {
            List<List<string>> _liContent = new List<List<string>>();

            /* Content of line 1 */
            string _sName = Properties.Resources.sDocTxtName;
            // Only name and description go through Truncate(40); the other values are used in
            // full.
            string _sValue = m_device.Name.Truncate(40);
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 2 */
            _sName = Properties.Resources.sDocTxtDescription;
            _sValue = m_device.Description.Truncate(40);
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 3 */
            _sName = Properties.Resources.sDocTxtIndividualAddress;
            // Individual address as the device already formats it.
            _sValue = m_device.IndividualAddressString;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 4 */
            _sName = Properties.Resources.sDocTxtManufacturer;
            // Walks device, program link, application program, manufacturer; a null at any step
            // throws a NullReferenceException and stops the whole report.
            _sValue = m_device.Hardware2Program.ApplicationProgram.Manufacturer.Name;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 5 */
            _sName = Properties.Resources.sDocTxtDevice;
            _sValue = m_device.Product.Text;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 6 */
            _sName = Properties.Resources.sDocTxtOrderNumber;
            _sValue = m_device.Product.OrderNumber;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 7 */
            _sName = Properties.Resources.sDocTxtApplication;
            // Application number and version as upper-case hex joined by a space, from
            // GetApplicationId.
            _sValue = GetApplicationId(m_device.Hardware2Program.ApplicationProgram);
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 8 */
            _sName = Properties.Resources.sDocTxtSecureStateName;
            // The security mode value selects between the secure and unsecure resource texts.
            if (m_device.DeviceSecurityMode == true)
            {
                _sValue = Properties.Resources.sDocTxtSecureStateValueSecure;
            }
            else
            {
                _sValue = Properties.Resources.sDocTxtSecureStateValueUnsecure;
            }
            _liContent.Add(new List<string> { _sName, _sValue });
            return _liContent;
        }

        private void CreateTableDeviceInfo(Section _section)
        {
            List<List<string>> _liContent = GetDeviceInfoContent();

            /* Border color */
            Color _colBorder = MigraDocCore.DocumentObjectModel.Colors.Black;

            // Device info uses a black grid, unlike the borderless common-info table above it.
            _section.Add(CreateStringTable(DocumentConstants.liCOLUMN_SIZES_DEVICE_INFO, _colBorder, _liContent));
        }

        /// <summary>
        /// Static legend for the four group type abbreviations; it reads only resources, so it does
        /// not depend on the device or project.
        /// </summary>
        private static List<List<string>> GetExplanationGroupContent()
        {
            List<List<string>> _liContent = new List<List<string>>();

            /* Content of line 1 */
            string _sName = Properties.Resources.sGroupTypeBrightnessShort;
            string _sValue = Properties.Resources.sToolTipGroupTypeBrightness;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 2 */
            _sName = Properties.Resources.sGroupTypeBrightnessAndColourTemperatureShort;
            _sValue = Properties.Resources.sToolTipGroupTypeBrightnessAndColourTemperature;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 3 */
            _sName = Properties.Resources.sGroupTypeBrightnessAndRgbShort;
            _sValue = Properties.Resources.sToolTipGroupTypeBrightnessAndRgb;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 4 */
            _sName = Properties.Resources.sGroupTypeBrightnessAndRgbwShort;
            _sValue = Properties.Resources.sToolTipGroupTypeBrightnessAndRgbw;
            _liContent.Add(new List<string> { _sName, _sValue });
            // Each row pairs the short code shown in the group table's type column with its long
            // description.
            return _liContent;
        }

        private void CreateTableExplanationGroup(Section _section)
        {
            List<List<string>> _liContent = GetExplanationGroupContent();

            /* Border color */
            Color _colBorder = MigraDocCore.DocumentObjectModel.Colors.Black;

            _section.Add(CreateStringTable(DocumentConstants.liCOLUMN_SIZES_EXPLANATION_GROUP, _colBorder, _liContent));
        }

        /// <summary>
        /// Legend of ten device types; the first name comes from resources, the others from
        /// DaliHelper, so the short forms match what the device tables print for the same types.
        /// </summary>
        private static List<List<string>> GetExplanationDeviceContent()
        {
            List<List<string>> _liContent = new List<List<string>>();

            /* Content of line 1 */
            string _sName = Properties.Resources.sDeviceTypeUniversalShort;
            string _sValue = Properties.Resources.sToolTipDeviceTypeUniversal;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 2 */
            _sName = DaliHelper.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.dtFluorescentLamp);
            // Value texts come from resources, one per listed device type.
            _sValue = Properties.Resources.sDocTxtDeviceType0;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 3 */
            _sName = DaliHelper.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.dtNONDIMMABLELAMP);
            _sValue = Properties.Resources.sDocTxtDeviceType2;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 4 */
            _sName = DaliHelper.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.dtLVHALOGENEN);
            _sValue = Properties.Resources.sDocTxtDeviceType3;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 5 */
            _sName = DaliHelper.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.dtHVHALOGENEN);
            _sValue = Properties.Resources.sDocTxtDeviceType4;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 6 */
            _sName = DaliHelper.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.dtLEDMODULE);
            _sValue = Properties.Resources.sDocTxtDeviceType6;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 7 */
            _sName = DaliHelper.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.dtSWITCHINGFUNCTION);
            _sValue = Properties.Resources.sDocTxtDeviceType7;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 8 */
            _sName = DaliHelper.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.dtColourControl, (byte)EnumDaliColourType.ColourTemperature, "", true);
            // The three colour-control rows call the same helper with the colour type cast to a
            // byte, giving separate rows for colour temperature, RGB and RGBW.
            _sValue = Properties.Resources.sDocTxtDeviceType8TW;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 9 */
            _sName = DaliHelper.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.dtColourControl, (byte)EnumDaliColourType.Rgb, "", true);
            _sValue = Properties.Resources.sDocTxtDeviceType8RGB;
            _liContent.Add(new List<string> { _sName, _sValue });

            /* Content of line 10 */
            _sName = DaliHelper.DaliSingleDeviceTypesAsString(EnumDaliDeviceType.dtColourControl, (byte)EnumDaliColourType.Rgbw, "", true);
            _sValue = Properties.Resources.sDocTxtDeviceType8RGBW;
            _liContent.Add(new List<string> { _sName, _sValue });
            // All ten rows have two strings for the two explanation-device columns.
            return _liContent;
        }

        private void CreateTableExplanationDevice(Section _section)
        {
            List<List<string>> _liContent = GetExplanationDeviceContent();

            /* Border color */
            Color _colBorder = MigraDocCore.DocumentObjectModel.Colors.Black;

            // Black grid with the column sizes from liCOLUMN_SIZES_EXPLANATION_DEVICE.
            _section.Add(CreateStringTable(DocumentConstants.liCOLUMN_SIZES_EXPLANATION_DEVICE, _colBorder, _liContent));
        }

        /// <summary>
        /// State legend built from the same two helpers used by the data tables, so the icons and
        /// markers shown here match those in the groups and device tables.
        /// </summary>
        private List<List<Paragraph>> GetExplanationStateContent()
        {
            List<List<Paragraph>> _liContent = new List<List<Paragraph>>();

            /* Content of line 1 */
            Paragraph _parLine1Col1 = CommissioningStateToImageParagraph(EnumDaliDeviceCommissioningState.dcsNotCommissioned, "TextNormalBold");
            // Rows go from not commissioned, through commissioning required, to commissioned; icon
            // column bold, description in Normal.
            Paragraph _parLine1Col2 = CommissioningStateToTextParagraph(EnumDaliDeviceCommissioningState.dcsNotCommissioned, "Normal");
            _liContent.Add(new List<Paragraph> { _parLine1Col1, _parLine1Col2 });

            /* Content of line 2 */
            Paragraph _parLine2Col1 = CommissioningStateToImageParagraph(EnumDaliDeviceCommissioningState.dcsCommissioningRequired, "TextNormalBold");
            Paragraph _parLine2Col2 = CommissioningStateToTextParagraph(EnumDaliDeviceCommissioningState.dcsCommissioningRequired, "Normal");
            _liContent.Add(new List<Paragraph> { _parLine2Col1, _parLine2Col2 });

            /* Content of line 3 */
            Paragraph _parLine3Col1 = CommissioningStateToImageParagraph(EnumDaliDeviceCommissioningState.dcsCommissioned, "TextNormalBold");
            Paragraph _parLine3Col2 = CommissioningStateToTextParagraph(EnumDaliDeviceCommissioningState.dcsCommissioned, "Normal");
            _liContent.Add(new List<Paragraph> { _parLine3Col1, _parLine3Col2 });
            // Three rows of two paragraphs, matching liCOLUMN_SIZES_EXPLANATION_STATE.
            return _liContent;
        }

        private void CreateTableExplanationState(Section _section)
        {
            List<List<Paragraph>> _liContent = GetExplanationStateContent();

            /* Border color */
            Color _colBorder = MigraDocCore.DocumentObjectModel.Colors.Black;

            // A paragraph table is needed because the first column holds images.
            _section.Add(CreateParagraphTable(DocumentConstants.liCOLUMN_SIZES_EXPLANATION_STATE, _colBorder, _liContent));
        }

        /// <summary>
        /// One five-cell row for a group, in the same column order as the groups header: name,
        /// empty, number, type, state.
        /// </summary>
        private List<Paragraph> GetGroupContent(IDaliGroup _group)
        {
            /* Group-Name */
            string _sText = _group.Name;
            // In AddRowToGroupTable a non-indented row merges cell 0 into cell 1, so the group
            // name spans the indent column and the name column.
            Paragraph _parCol1 = StringToParagraph(_sText, "Normal");

            /* Assigned State */
            Paragraph _parCol2 = StringToParagraph("", "Normal");

            /* Group-Number (int) */
            _sText = Convert.ToString(_group.InstanceNumber);
            // Group number printed as a decimal integer and centred.
            Paragraph _parCol3 = StringToParagraph(_sText, "TextNormalCenterd");

            /* Group Type (bri / briColorTemp / briRGB / briRGBW) */
            _sText = DaliHelper.GroupTypeAsString(_group);
            // Group type short code, matching the abbreviations in the group-type legend.
            Paragraph _parCol4 = StringToParagraph(_sText, "TextNormalCenterd");

            /* Device State (commissioned / commissioning required / not commissioned) */
            Paragraph _parCol5 = CommissioningStateToImageParagraph(_group.CommissioningState, "TextNormalBoldCentered");

            // The state icon comes from the group's own commissioning state, not from its devices.
            return new List<Paragraph> { _parCol1, _parCol2, _parCol3, _parCol4, _parCol5 };
        }

        /// <summary>
        /// Four-cell row for a projected single device: names, short address, type, state.
        /// </summary>
        private List<Paragraph> GetSingleDeviceContent(IDaliSingleDevice _device)
        {
            /* Device-Name */
            List<string> _liDeviceNames = new List<string>();
            // The projected name is the first line; when the device is assigned, the assigned real
            // device's name follows as a second line in the same cell.
            _liDeviceNames.Add( _device.Name );
            if (_device.IsAssigned == true)
            {
                // AssignedRealDevice is read only when IsAssigned is true; it is expected to be
                // non-null then, or a NullReferenceException follows.
                _liDeviceNames.Add( _device.AssignedRealDevice.Name );
            }
            Paragraph _parCol1 = StringListToParagraph(_liDeviceNames, "Normal");

            /* Device-Address (int)*/
            string _sText = Convert.ToString(_device.ShortAddress);
            // Short address printed in decimal and centred.
            Paragraph _parCol2 = StringToParagraph(_sText, "TextNormalCenterd");

            /* Device-Type (universal / mixed / LED-module / color control) */
            _sText = DaliHelper.DaliSingleDeviceTypesAsString(_device);
            Paragraph _parCol3 = StringToParagraph(_sText, "TextNormalCenterd");

            /* Device State (commissioned / commissioning required / not commissioned) */
            Paragraph _parCol4 = DeviceStateToImageParagraph(_device.State, _device.CommissioningState, "TextNormalBoldCentered");

            // Four paragraphs, matching the four headers from
            // GetHeaderContentForSingleAndRealDeviceTable.
            return new List<Paragraph> { _parCol1, _parCol2, _parCol3, _parCol4 };
        }

        /// <summary>
        /// Two layouts from one device: inside a group table the row has five cells with an empty
        /// first cell and the real short address; in the unassigned-devices table it has four cells
        /// and the address shown is "-".
        /// </summary>
        private List<Paragraph> GetRealDeviceContent(IDaliRealDevice _device, bool _fIsUsedInGroupTable = false)
        {
            /* Assigned-State */
            Paragraph _parCol1 = StringToParagraph("", "Normal");

            /* Device-Name */
            string _sText = _device.Name;
            Paragraph _parCol2 = StringToParagraph(_sText, "Normal");

            /* Device-Address */
            _sText = _fIsUsedInGroupTable == true ? Convert.ToString(_device.ShortAddress) : "-";
            // Example: a device with short address 12 prints "12" under a group, but "-" in the
            // unassigned list.
            Paragraph _parCol3 = StringToParagraph(_sText, "TextNormalCenterd");

            /* Device-Type (universal / LED-module / color control / switching function) */
            _sText = DaliHelper.DaliRealDeviceTypesAsString( _device, "", " ", true);
            // Type text from DaliHelper for the real device, centred like the other type columns.
            Paragraph _parCol4 = StringToParagraph(_sText, "TextNormalCenterd");

            /* Device State (commissioned / commissioning required / not commissioned) */
            Paragraph _parCol5 = DeviceStateToImageParagraph(_device.State, _device.CommissioningState, "TextNormalBoldCentered");

            // The empty list is replaced in both branches below.
            List<Paragraph> _liContent = new List<Paragraph>();
            if (_fIsUsedInGroupTable == true)
            {
                // Five cells for the group layout, so device rows line up under the group row.
                _liContent = new List<Paragraph> { _parCol1, _parCol2, _parCol3, _parCol4, _parCol5 };
            }
            else
            {
                // The assigned-state placeholder is left out so the row fits the four-column
                // real-device table.
                _liContent = new List<Paragraph> { _parCol2, _parCol3, _parCol4, _parCol5 };
            }
            return _liContent;
        }

        /// <summary>
        /// Adds one left-aligned column per size and returns the table's column count; for a new
        /// table that equals the list length, and the callers use it as the width for SetEdge.
        /// </summary>
        private int AddColumnsToGroupTable(Table _table, List<string> _liColumnSizes)
        {
            foreach (string _sColumnSize in _liColumnSizes)
            {
                _table.AddColumn(_sColumnSize).Format.Alignment = ParagraphAlignment.Left;
            }
            return _table.Columns.Count;
        }

        /// <summary>
        /// Adds one row, fills cells left to right with clones and ignores paragraphs beyond the
        /// column count.
        /// </summary>
        private static void AddRowToGroupTable(Table table, List<Paragraph> liHeadline, bool _fIsIndented)
        {
            Row _headerRow = table.AddRow();
            int iCountCell = 0;
            foreach (Paragraph _paragraph in liHeadline)
            {
                if (iCountCell < table.Columns.Count)
                {
                    _headerRow.Cells[iCountCell].Add(_paragraph.Clone());
                    iCountCell++;
                }
            }
            // Header and group rows (not indented) merge cell 0 with cell 1 so their first text
            // spans both; device rows keep cell 0 separate and start their name in column 1, which
            // indents them under the group.
            if (_fIsIndented == false)
            {
                _headerRow.Cells[0].MergeRight = 1;
            }
        }

        /// <summary>
        /// Builds the column header for the groups area as a table of its own, with the same column
        /// sizes as the group tables, so header and groups line up.
        /// </summary>
        private Table CreateTableGroupsHeader(BorderStyle styleBdr, Unit unitBdrWidth, Color colBdrHeadline, List<string> liColumnSizes, bool _fIsHeadlineOnly)
        {
            /* Create headline (header) */
            Table _table = new Table();
            // Table borders start transparent; only the edges drawn by SetEdge below become
            // visible.
            _table.Borders.Color = MigraDocCore.DocumentObjectModel.Colors.Transparent;
            // The returned column count sets how wide the edges below are drawn.
            int columns = AddColumnsToGroupTable(_table, liColumnSizes);

            string _sName = Properties.Resources.sChName;
            Paragraph _parCol1 = StringToParagraph(_sName, "TextNormalBold");
            /* For Assigned State */
            Paragraph _parCol2 = StringToParagraph("", "TextNormalBold");
            _sName = Properties.Resources.sChAddress;
            Paragraph _parCol3 = StringToParagraph(_sName, "TextNormalBoldCentered");
            _sName = Properties.Resources.sChType;
            Paragraph _parCol4 = StringToParagraph(_sName, "TextNormalBoldCentered");
            _sName = Properties.Resources.sChState;
            Paragraph _parCol5 = StringToParagraph(_sName, "TextNormalBoldCentered");

            List<Paragraph> _liHeadline = new List<Paragraph>() { _parCol1, _parCol2, _parCol3, _parCol4, _parCol5 };
            // Added as a non-indented row, so "Name" spans the first two columns like group names
            // do.
            AddRowToGroupTable(_table, _liHeadline, false);

            // With the header standing alone it gets a closed box; otherwise its bottom edge stays
            // open and the first group table's box closes it.
            if (_fIsHeadlineOnly == true)
            {
                // Draws outer box and inner lines over all columns of row 0.
                _table.SetEdge(0, 0, columns, 1, Edge.Box | Edge.Interior, styleBdr, unitBdrWidth, colBdrHeadline);
            }
            else
            {
                // Top, left, right and interior edges only, no bottom edge.
                _table.SetEdge(0, 0, columns, 1, Edge.Top | Edge.Left | Edge.Right | Edge.Interior, styleBdr, unitBdrWidth, colBdrHeadline);
            }
            // The grey shading marks the header row apart from the group rows.
            _table.Format.Shading.Color = MigraDocCore.DocumentObjectModel.Colors.WhiteSmoke;

            return _table;
        }

        /// <summary>
        /// Creates the table of groups.
        /// </summary>
        /// <returns></returns>
        private void CreateTablesOfGroups(EnumDaliSystem _system)
        {
            /* Define border */
            BorderStyle styleBdr = BorderStyle.Single;
            // Half-unit lines are used for every edge the group tables draw.
            Unit unitBdrWidth = new Unit(0.5);
            // All edge colours are black but are kept separate, so headline, group row, device
            // block, device grid and spacer edges can be coloured independently.
            Color colBdrHeadline = MigraDocCore.DocumentObjectModel.Colors.Black;
            Color colBdrDeviceHeader = MigraDocCore.DocumentObjectModel.Colors.Black;
            Color colBdrDeviceContent = MigraDocCore.DocumentObjectModel.Colors.Black;
            Color colBdrDevice = MigraDocCore.DocumentObjectModel.Colors.Black;
            Color colBdrFooter = MigraDocCore.DocumentObjectModel.Colors.Black;

            // Section and managers for the chosen system; for Dali2 these are null unless a second
            // system was set up, and the caller only asks for Dali2 when it was.
            Section _section = GetSectionForDaliSystem(_system);
            IDaliVirtualDeviceManager _virtualDevicemanager = GetVirtualDaliDeviceManagerForDaliSystem(_system);
            IDaliRealDeviceManager _realDevicemanager = GetRealDaliDeviceManagerForDaliSystem(_system);

            /* Define columns (TW-Table) */
            List<string> _liColumnSizes = DocumentConstants.liCOLUMN_SIZES_GROUPS;

            /* Create a list of all projected groups (from virtual device manager) */
            /* While creating the list, determine now if group has assigned real devices. */
            List<IDaliGroup> _liAllGroups = new List<IDaliGroup>();
            // The manager fills the list through the ref argument and returns the count; the count
            // is also used below to spot the last group.
            int groupCount = _virtualDevicemanager.GetDaliGroups(ref _liAllGroups);
            // With no groups a hint paragraph replaces the whole table, and no header is drawn.
            if (groupCount == 0)
            {
                Paragraph _parHint = StringToParagraph(Properties.Resources.sDocTxtNoProjectedGroups, "Normal");
                _section.Add(_parHint);
                return;
            }

            /* Create headline (header) */
            /* Okay, we have projected groups to show. So create the table... */
            Table _groupTable = CreateTableGroupsHeader(styleBdr, unitBdrWidth, colBdrHeadline, _liColumnSizes, (groupCount == 0) );
            // The header is its own table placed before the first group table.
            _section.Add(_groupTable);


            /* Create the group list and the device list (assigned real devices). */
            /* The table will be filled foreach group with its devices */
            int iGroupIndex = 0;
            // Each group gets its own table with KeepTogether, so a group row and its device rows
            // stay on one page where possible while groups can split across pages.
            foreach (IDaliGroup _group in _liAllGroups)
            {
                /* Create dynamic table */
                Table _table = new Table();
                // Rows of one group are kept together so a group is not separated from its devices
                // at a page break.
                _table.KeepTogether = true;

                 /* Create headline (header) of a group-device-table */
                int columns;
                // Tracks the index of the next row to be framed, since SetEdge works on row and
                // column ranges.
                int rows = 0;
                columns = AddColumnsToGroupTable(_table, _liColumnSizes);

                List<Paragraph> _liCompleteGroup = GetGroupContent(_group);
                AddRowToGroupTable(_table, _liCompleteGroup, false);
                // The group row gets a full box with inner lines across all columns.
                _table.SetEdge(0, rows, columns, 1, Edge.Box | Edge.Interior, styleBdr, unitBdrWidth, colBdrDeviceHeader);
                rows++;

                int countRequiredRows = 0;
                // Each assigned real device adds an indented five-cell row below the group row.
                foreach (var _device in _group.AssignedRealDevices)
                {
                    List<Paragraph> _liContent = GetRealDeviceContent(_device, true);
                    AddRowToGroupTable(_table, _liContent, true);
                    countRequiredRows++;
                }

                // Column 0 over the device rows gets only an outer box, so the indent looks like
                // one block. Example with five columns and two devices: SetEdge(0, 1, 1, 2) frames
                // column 0 of rows 1 and 2.
                _table.SetEdge(0, rows, 1, countRequiredRows, Edge.Box, styleBdr, unitBdrWidth, colBdrDeviceContent);
                // Columns 1 to the last get a box plus inner lines over the same rows; with five
                // columns that is SetEdge(1, 1, 4, 2).
                _table.SetEdge(1, rows, (columns -1), countRequiredRows, Edge.Box | Edge.Interior, BorderStyle.Single, unitBdrWidth, colBdrDevice);

                // Moves the row index past the device rows so the spacer row edges go to the right
                // row.
                rows = rows + countRequiredRows;
                iGroupIndex++;

                // Every group except the last gets a spacer row: with three groups, the first two
                // tables end in a spacer and the third does not.
                if (iGroupIndex< groupCount)  /* do not write emppty row after the last group */
                {
                    // The spacer row has top, left and right edges but no bottom edge, so it
                    // leaves an open gap before the next group's table.
                    _table.AddRow();
                    _table.SetEdge(0, rows, columns, 1, Edge.Top | Edge.Left | Edge.Right, styleBdr, unitBdrWidth, colBdrFooter);
                }

                /* Add table to area */
                _section.Add(_table);

            }
        }

        /// <summary>
        /// Four column headers shared by the single-device and unassigned-device tables, in the
        /// same order as the rows those tables get.
        /// </summary>
        private List<Paragraph> GetHeaderContentForSingleAndRealDeviceTable()
        {
            string _sName = Properties.Resources.sChName;
            Paragraph _parCol1 = StringToParagraph(_sName, "TextNormalBold");
            _sName = Properties.Resources.sChAddress;
            Paragraph _parCol2 = StringToParagraph(_sName, "TextNormalBoldCentered");
            _sName = Properties.Resources.sChType;
            Paragraph _parCol3 = StringToParagraph(_sName, "TextNormalBoldCentered");
            _sName = Properties.Resources.sChState;
            Paragraph _parCol4 = StringToParagraph(_sName, "TextNormalBoldCentered");
            // Name is left-aligned bold and the other headers are centred to match the centred
            // value columns.
            return new List<Paragraph> { _parCol1, _parCol2, _parCol3, _parCol4 };
        }

        /// <summary>
        /// Creates the table of single devices.
        /// </summary>
        /// <returns></returns>
        private void CreateTableSingleDevices(EnumDaliSystem _system)
        {
            // Section and virtual manager for the requested system; no real-device manager is
            // needed, since assigned real devices are reached through each single device.
            Section _section = GetSectionForDaliSystem(_system);
            IDaliVirtualDeviceManager _virtualDaliDeviceManager = GetVirtualDaliDeviceManagerForDaliSystem(_system);

            /* Create a list of all projected dali single rows (from virtual device manager) */
            List<IDaliSingleDevice> _liAllDevices = new List<IDaliSingleDevice>();
            // The list is filled through the ref argument; a returned count of zero gives a hint
            // paragraph instead of a table.
            if (_virtualDaliDeviceManager.GetDaliSingleDevices(ref _liAllDevices) == 0)
            {
                Paragraph _parHint = StringToParagraph(Properties.Resources.sDocTxtNoProjectedSingleDevices, "Normal");
                _section.Add(_parHint);
                return;
            }

            List<List<Paragraph>> _liContent = new List<List<Paragraph>>();
            List<Paragraph> _liHeader = GetHeaderContentForSingleAndRealDeviceTable();
            // The header is simply the first content row, so it gets the same grid as the data
            // rows.
            _liContent.Add(_liHeader);

            // One four-cell row per projected single device, in the order the manager returned
            // them.
            foreach (var _singleDevice in _liAllDevices)
            {
                List<Paragraph> _liCompleteRow = GetSingleDeviceContent(_singleDevice);
                _liContent.Add(_liCompleteRow);
            }

            /* Border color */
            Color _colBorder = MigraDocCore.DocumentObjectModel.Colors.Black;

            // Black-bordered paragraph table using liCOLUMN_SIZES_SINGLEDEVICES.
            _section.Add(CreateParagraphTable(DocumentConstants.liCOLUMN_SIZES_SINGLEDEVICES, _colBorder , _liContent ));
        }

        /// <summary>
        /// Creates the table of real devices.
        /// </summary>
        /// <returns></returns>
        private void CreateTableRealDevices(EnumDaliSystem _system)
        {
            // Lists real devices of the system that are in the dsNotAssigned state.
            Section _section = GetSectionForDaliSystem(_system);
            IDaliRealDeviceManager _realDaliDeviceManager = GetRealDaliDeviceManagerForDaliSystem(_system);

            /* Create a list of all devices which are not assigned */
            List<IDaliRealDevice> _liAllDevices = new List<IDaliRealDevice>();
            // Only the device-state argument carries a value (dsNotAssigned); the first and third
            // arguments are passed as empty nullables. The result is copied into a list so its
            // count can be checked.
            _liAllDevices = _realDaliDeviceManager.GetEnumerableOfDaliRealDevicesMatch(
                                                        new bool?(), 
                                                        new EnumDaliDeviceState?(EnumDaliDeviceState.dsNotAssigned),
                                                        new EnumDaliDeviceCommissioningState?()).ToList();
            // No matching devices gives a hint paragraph instead of an empty table.
            if (_liAllDevices.Count == 0)
            {
                Paragraph _parHint = StringToParagraph(Properties.Resources.sDocTxtNoUnassignedDevices, "Normal");
                _section.Add(_parHint);
                return;
            }

            List<List<Paragraph>> _liContent = new List<List<Paragraph>>();
            List<Paragraph> _liHeader = GetHeaderContentForSingleAndRealDeviceTable();
            _liContent.Add(_liHeader);

            foreach (var _realDevice in _liAllDevices)
            {
                // Called without the group flag, so each row uses the four-cell layout with "-" as
                // address.
                List<Paragraph> _liCompleteRow = GetRealDeviceContent(_realDevice);
                _liContent.Add(_liCompleteRow);
            }

            /* Border color */
            Color _colBorder = MigraDocCore.DocumentObjectModel.Colors.Black;

            // Black-bordered paragraph table using liCOLUMN_SIZES_REALDEVICES.
            _section.Add(CreateParagraphTable(DocumentConstants.liCOLUMN_SIZES_REALDEVICES, _colBorder, _liContent));
        }

        /// <summary>
        /// Fills the cover sheet.
        /// </summary>
        /// <returns></returns>
        private void FillCover()
        {
            // The main heading is a resource format string with the product text inserted.
            string _sText = string.Format(Properties.Resources.sDocFormatMainHeader, m_device.Product.Text);
            // Call order fixes the cover layout: main heading, common info, device info, then the
            // legend for group types, device types and states.
            CreateHeadline(m_SectionCover, _sText, "Heading1");

            // Common info has no headline of its own; it sits right under the main heading.
            CreateTableCommonInfo(m_SectionCover);

            _sText = Properties.Resources.sDocTxtDeviceInfo;
            CreateHeadline(m_SectionCover, _sText, "Heading2");
            CreateTableDeviceInfo(m_SectionCover);


            _sText = Properties.Resources.sDocTxtExplanation;
            // The legend title uses the Legend style, above three Heading3 subsections.
            CreateHeadline(m_SectionCover, _sText, "Legend");

            _sText = Properties.Resources.sDocTxtGroupType;
            CreateHeadline(m_SectionCover, _sText, "Heading3");
            CreateTableExplanationGroup(m_SectionCover);

            _sText = Properties.Resources.sDocTxtDeviceType;
            CreateHeadline(m_SectionCover, _sText, "Heading3");
            CreateTableExplanationDevice(m_SectionCover);


            // The state legend heading reuses the resource of the state column header, so both
            // read the same.
            _sText = Properties.Resources.sChState;
            CreateHeadline(m_SectionCover, _sText, "Heading3");
            CreateTableExplanationState(m_SectionCover);

        }

        /// <summary>
        /// Fills the DALI system.
        /// </summary>
        /// <returns></returns>
        private void FillDaliSystem(EnumDaliSystem _system)
        {
            // Fills the section created for this system, under a heading such as the DALI-system
            // text followed by " 1".
            Section _section = GetSectionForDaliSystem(_system);
            string _sText;

            _sText = Properties.Resources.sDocTxtDaliSystem + GetNumberStringForDaliSystem(_system);
            CreateHeadline(_section, _sText, "Heading2");

            // When addressing for central control is active for this system, only a hint headline
            // is written and no device tables are built for it.
            if ( m_databaseManager.DeviceParameters.HasAddressingForCentralControl(_system) == false )
            {
                // Otherwise three subsections follow in fixed order: projected groups, projected
                // single devices, then real devices that are not assigned.
                _sText = Properties.Resources.sDocTxtProjectedGroups;
                CreateHeadline(_section, _sText, "Heading3");
                CreateTablesOfGroups(_system);

                _sText = Properties.Resources.sDocTxtProjectedDevices;
                CreateHeadline(_section, _sText, "Heading3");
                CreateTableSingleDevices(_system);

                _sText = Properties.Resources.sDocTxtNotAssignedDevices;
                CreateHeadline(_section, _sText, "Heading3");
                CreateTableRealDevices(_system);
            }
            else
            {
                // The hint is written in Heading3 style, like the subsection headings it replaces.
                _sText = Properties.Resources.sHintInfoAddressingForCentralControl;
                CreateHeadline(_section, _sText, "Heading3");
            }
        }

        /// <summary>
        /// Creates and initializes all requered sections.
        /// </summary>
        /// <returns></returns>
        private void CreateAndInitDocument()
        {
            // Order matters: header and footer must exist before CreateSection clones them, and
            // sections must be created in page order.
            m_ConfigDocument = CreateDocument();
            // The header text is the name made from the current device, cut to 44 characters by
            // Truncate, with the logo file on the right.
            m_Header = CreateHeader(CSDevice.CreateNameFromDevice(m_device).Truncate(44), "DocumentationLogo.png");
            m_Footer = CreateFooter();

            /* Create the cover */
            m_SectionCover = CreateSection();

            /* Create the section of 1. DALI system */
            m_SectionDali1 = CreateSection();

            /* Create the section of 2. DALI system (if supported) */
            if (HasSecondDaliSystem == true)
            {
                // The system 2 section is created only when both system 2 managers are present,
                // the same test CreateDocumentContent uses before filling it.
                m_SectionDali2 = CreateSection();
            }
        }

        /// <summary>
        /// Resets all internal documents.
        /// </summary>
        /// <returns></returns>
        private void ResetDocument()
        {
            // Clears every document field so nothing from an earlier report is reused; the next
            // CreateAndSaveDocument builds everything again from the current device and managers.
            m_ConfigDocument = null;
            m_Header = null;
            m_Footer = null;
            m_SectionCover = null;
            m_SectionDali1 = null;
            m_SectionDali2 = null;
        }

        /// <summary>
        /// Creates the document content.
        /// </summary>
        /// <returns></returns>
        private void CreateDocumentContent()
        {
            // Sections already sit in the document in page order, so filling order has no effect
            // on layout; system 2 is filled only when its section was created.
            FillCover();
            FillDaliSystem(EnumDaliSystem.Dali1);
            if (HasSecondDaliSystem == true)
            {
                FillDaliSystem(EnumDaliSystem.Dali2);
            }

        }

        /// <summary>
        /// Creates the and save document.
        /// </summary>
        /// <param name="_sFileNameWithPath">The file name with path.</param>
        /// <returns></returns>
        public void CreateAndSaveDocument(string _sFileNameWithPath)
        {
            // Three timestamps split the run into building the content and saving it.
            DateTime _dtBeginCreateDocu = DateTime.Now;
            // A fresh document is built on every call, so repeated calls on one instance produce
            // independent reports.
            CreateAndInitDocument();
            
            CreateDocumentContent();
            // Taken before saving starts, so it marks both the end of building and the start of
            // saving.
            DateTime _dtEndCreateDocu = DateTime.Now;
            
            // Rendering or write errors propagate to the caller; ResetDocument is skipped then,
            // and the next call replaces the fields in CreateAndInitDocument.
            SaveDocumentToFile(_sFileNameWithPath);
            // Drops the finished document right after saving.
            ResetDocument();

            DateTime _dtEndSaveToFile = DateTime.Now;
            // Passes start, end of build and end of save in that order.
            CalculateAndShowPerformanceInfo(_dtBeginCreateDocu, _dtEndCreateDocu, _dtEndSaveToFile);
        }

        /// <summary>
        /// Saves the document to file.
        /// </summary>
        /// <param name="_sFileNameWithPath">The file name with path.</param>
        /// <returns></returns>
        private void SaveDocumentToFile(string _sFileNameWithPath)
        {
            // The method name for the log entry is read from a new StackFrame.
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // The false argument is the renderer's Unicode flag, so the PDF is rendered without
            // Unicode font encoding.
            var _pdfRenderer = new PdfDocumentRenderer(false)
            {
                Document = m_ConfigDocument
            };
            // Layout, page breaks and the date, page and page-count fields are resolved during
            // this call.
            _pdfRenderer.RenderDocument();

            // Writes the PDF to the given path.
            _pdfRenderer.PdfDocument.Save(_sFileNameWithPath);

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Gets the default name of the file.
        /// </summary>
        /// <returns></returns>
        public string GetDefaultFileName()
        {
            // Default file name built by CSHelper from the project and device.
            return CSHelper.GetDefaultFileName(m_project, m_device);
        }

        /// <summary>
        /// Gets the file filter for export.
        /// </summary>
        /// <returns></returns>
        public string GetFileFilter()
        {
            // File-dialog filter in "label|pattern" form: the localized label with " (.pdf)" and
            // the pattern *.pdf.
            return Properties.Resources.sFilterTextDocumentation + " (.pdf)|*.pdf";
        }

        /// <summary>
        /// Shows the message box failure.
        /// </summary>
        /// <param name="_sMessage">The message.</param>
        /// <returns></returns>
        private MessageBoxResult ShowMessageBoxFailure(string _sMessage)
        {
            // The caption is the error resource formatted with the application name; the box shows
            // an OK button and an error icon and returns the user's choice.
            string _sMessageBoxCaption = string.Format( Properties.Resources.sCaptionError, DaliGwDca.GetAppName() );
            return EtsMessageBox.Show(
                _sMessage,
                _sMessageBoxCaption,
                string.Empty,
                MessageBoxButton.OK,
                MessageBoxImage.Error);
        }

        private string MakeImagePath(string _sHeaderImage)
        {
            // Joins the Images folder and the file name; by Path.Combine's rules, a rooted file
            // name replaces the folder entirely.
            return Path.Combine(m_sImagePath, _sHeaderImage);
        }

        private string GetApplicationId(IApplicationProgram _applicationProgram, string _sSeparator = " ")
        {
            // Number and version are converted to upper-case hex with no padding: number 171 and
            // version 16 give "AB" and "10", joined as "AB 10" with the default separator.
            string _sApplicationNumber = Convert.ToString( (int) _applicationProgram.ApplicationNumber , 16).ToUpper();
            string _sApplicationVersion = Convert.ToString( _applicationProgram.ApplicationVersion, 16).ToUpper();
            return _sApplicationNumber + _sSeparator + _sApplicationVersion;
        }

        private string GetNumberStringForDaliSystem(EnumDaliSystem _system)
        {
            // Starts with a space so the result can be appended straight to the heading text:
            // Dali1 gives " 1", Dali2 gives " 2".
            string _sFormat = " ";
            switch (_system)
            {
                case EnumDaliSystem.Dali1:
                    _sFormat = _sFormat + "1";
                    break;

                case EnumDaliSystem.Dali2:
                    _sFormat = _sFormat + "2";
                    break;

                default:
                    // Any other enum value throws rather than producing a heading without a
                    // number.
                    throw new System.ComponentModel.InvalidEnumArgumentException(nameof(_system), (int)_system, typeof(EnumDaliSystem));
            }
            return _sFormat;
        }

        /// <summary>
        /// Maps the system to its real-device manager; for Dali2 the field may be null when no
        /// second system is set.
        /// </summary>
        private IDaliRealDeviceManager GetRealDaliDeviceManagerForDaliSystem(EnumDaliSystem _system)
        {
            IDaliRealDeviceManager _realDeviceManager;
            switch (_system)
            {
                case EnumDaliSystem.Dali1:
                    _realDeviceManager = m_RealDaliDeviceManager1;
                    break;

                case EnumDaliSystem.Dali2:
                    _realDeviceManager = m_RealDaliDeviceManager2;
                    break;

                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException(nameof(_system), (int)_system, typeof(EnumDaliSystem));
            }
            return _realDeviceManager;
        }

        /// <summary>
        /// Maps the system to its virtual-device manager, with the same null case for Dali2.
        /// </summary>
        private IDaliVirtualDeviceManager GetVirtualDaliDeviceManagerForDaliSystem(EnumDaliSystem _system)
        {
            IDaliVirtualDeviceManager _virtualDeviceManager;
            switch (_system)
            {
                case EnumDaliSystem.Dali1:
                    _virtualDeviceManager = m_VirtualDaliDeviceManager1;
                    break;

                case EnumDaliSystem.Dali2:
                    _virtualDeviceManager = m_VirtualDaliDeviceManager2;
                    break;

                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException(nameof(_system), (int)_system, typeof(EnumDaliSystem));
            }
            return _virtualDeviceManager;
        }

        /// <summary>
        /// Maps the system to its section; for Dali2 it is non-null only when CreateAndInitDocument
        /// created it.
        /// </summary>
        private Section GetSectionForDaliSystem(EnumDaliSystem _system)
        {
            Section _section;
            switch (_system)
            {
                case EnumDaliSystem.Dali1:
                    _section = m_SectionDali1;
                    break;

                case EnumDaliSystem.Dali2:
                    _section = m_SectionDali2;
                    break;

                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException(nameof(_system), (int)_system, typeof(EnumDaliSystem));
            }
            return _section;
        }
        #endregion
        #endregion

        #region Debug-Events and Methods

        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // Raised on the current thread; with no subscribers nothing happens.
            DebugMessageEvent?.Invoke(this, e);
        }

        private void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            // The same format and arguments go to the logger and then to ShowDebugMsg.
            m_log.Debug(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogDebugMsgList(List<string> _liMessages)
        {
            foreach (string _sMessage in _liMessages)
            {
                // Each message is passed as a format string without arguments.
                LogDebugMsg(_sMessage);
            }
        }

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        /// <summary>
        /// Receives start time, end of content build (which is also the start of saving) and end of
        /// saving, in that order.
        /// </summary>
        private void CalculateAndShowPerformanceInfo(DateTime _dtDocuBeginCreate, DateTime _dtDocuBeginSaveToFile, DateTime _dtDocuEnd)
        {
        }

        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
        }
        #endregion

    }
}
