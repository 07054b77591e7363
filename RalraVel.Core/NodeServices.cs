/*
 * Holds one shared set of Revit handles and derived settings for the current document: the
 * document and application, a regex built from a resource pattern, the version number, the element
 * factory, the line style category with its projection style, the short curve tolerance and the
 * solid line pattern id. The static constructor builds the first instance. The Instance getter
 * rebuilds it when it is null or its document is no longer a valid object, so the cached values
 * are read again only at such a rebuild. Callers reach the validation service and the view type
 * helper through that instance.
 */
namespace RalraVel.Core
{
    using System;
    using System.Text.RegularExpressions;

    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.DB;
    using RevitServices.Persistence;

    using ElementId = Autodesk.Revit.DB.ElementId;
    using ItemFactoryBase = Autodesk.Revit.Creation.ItemFactoryBase;

    public sealed class NodeServices
    {
        /// <summary>
        /// Set by the static constructor and replaced by the Instance getter; the private
        /// constructor keeps other code from creating instances.
        /// </summary>
        private static NodeServices instance;

        private readonly InputValidationService inputValidationService;
        private readonly Application application;
        private readonly Document document;
        private readonly Regex regex;
        private readonly int revitVersion;
        private readonly ElementId solidLinePatternId;
        private readonly ItemFactoryBase elementFactory;
        private readonly Category lineStyleCategory;
        private readonly GraphicsStyle defaultLineStyle;
        private readonly double shortCurveTolerance;

        private NodeServices()
        {
            var document = DocumentManager.Instance.CurrentDBDocument;
            this.inputValidationService = new InputValidationService();
            this.regex = new Regex(RalraVelResources.InvalidCharacterPattern);
            this.application = DocumentManager.Instance.CurrentDBDocument.Application;
            this.document = document;
            this.revitVersion = this.GetRevitVersion(document);
            this.elementFactory = this.GetElementFactory(document);
            this.lineStyleCategory = this.GetLineStyleCategory(document);
            // Reads through the LineStyleCategory property, which returns the field assigned on
            // the line before, so these two assignments must keep their order.
            this.defaultLineStyle = LineStyleCategory.GetGraphicsStyle(GraphicsStyleType.Projection);
            this.shortCurveTolerance = document.Application.ShortCurveTolerance;
            this.solidLinePatternId = LinePatternElement.GetSolidPatternId();
        }

        static NodeServices()
        {
            instance = new NodeServices();
        }

        public static NodeServices Instance
        {
            get
            {
                // A cached document that is no longer valid, for example after it is closed,
                // causes a fresh instance to be built from the current document.
                if (instance == null || !instance.RevitDocument.IsValidObject)
                {
                    instance = new NodeServices();
                }

                return instance;
            }
        }

        public InputValidationService InputValidationService
        {
            get
            {
                return this.inputValidationService;
            }
        }

        public Application RevitApplication
        {
            get
            {
                return this.application;
            }
        }

        public Document RevitDocument
        {
            get
            {
                return this.document;
            }
        }

        public Regex InvalidCharacterRegex
        {
            get
            {
                return this.regex;
            }
        }

        public int RevitVersion
        {
            get
            {
                return this.revitVersion;
            }
        }

        public ElementId SolidLinePatternId
        {
            get
            {
                return this.solidLinePatternId;
            }
        }

        public ItemFactoryBase ElementFactory
        {
            get
            {
                return this.elementFactory;
            }
        }

        public Category LineStyleCategory
        {
            get
            {
                return this.lineStyleCategory;
            }
        }

        public GraphicsStyle DefaultLineStyle
        {
            get
            {
                return this.defaultLineStyle;
            }
        }

        public double ShortCurveTolerance
        {
            get
            {
                return this.shortCurveTolerance;
            }
        }

        /// <summary>
        /// Project documents use the built-in Lines category, while family documents use the
        /// family's own category.
        /// </summary>
        private Category GetLineStyleCategory(Document document)
        {
            if (!document.IsFamilyDocument)
            {
                return document.Settings.Categories[BuiltInCategory.OST_Lines];
            }
            else
            {
                return document.OwnerFamily.FamilyCategory;
            }
        }

        /// <summary>
        /// Family documents need FamilyCreate and projects need Create; both derive from
        /// ItemFactoryBase, so one field can hold either.
        /// </summary>
        private ItemFactoryBase GetElementFactory(Document document)
        {
            if (document.IsFamilyDocument)
            {
                return document.FamilyCreate;
            }
            else
            {
                return document.Create;
            }
        }

        /// <summary>
        /// Parses the version string as a 16-bit integer, so "2021" gives 2021; a string that is
        /// not a whole number makes Convert throw.
        /// </summary>
        private int GetRevitVersion(Document document)
        {
            return Convert.ToInt16(document.Application.VersionNumber);
        }

        /// <summary>
        /// Below the new view type version, this returns the view type numbered
        /// SystemsAnalysisReportInt when the loaded enum defines that value; every other case
        /// returns ViewTypeFallBack. For example, version 2019 with the value defined gives that
        /// view type, while 2021, or 2019 without it, gives the fallback.
        /// </summary>
        public ViewType GetSystemsAnalysisReportViewType()
        {
            if (this.RevitVersion < NodeSettings.RevitApiNewViewTypeVersion)
            {
                if (Enum.IsDefined(typeof(ViewType), NodeSettings.SystemsAnalysisReportInt))
                {
                    return (ViewType)NodeSettings.SystemsAnalysisReportInt;
                }
            }

            return NodeSettings.ViewTypeFallBack;
        }
    }
}
