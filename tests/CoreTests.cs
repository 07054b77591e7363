/*
 * Tests two RalraVel.Core services against the Revit stubs. InputValidationService.Validate must
 * stop at the first failing check, throw that check's message, and pass on all-valid or empty
 * input. NodeServices.Instance is read after a model is set as DocumentManager's current document.
 * Its document, version, element factory, line-style category and other settings must come from
 * that model. It must also be a new instance once the earlier model is closed and a family
 * document takes its place.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using RalraVel.Core;
using RevitServices.Persistence;
using Xunit;

namespace RalraVel.Tests;

public class InputValidationServiceTests
{
    /// <summary>
    /// Ran records whether IsValid was called, so a test can see that checks after a failure are
    /// skipped. Valid defaults to false, so a validator given only a message fails.
    /// </summary>
    private sealed class Validation : IInputValidation
    {
        public bool Valid { get; init; }

        public bool Ran { get; private set; }

        public string ErrorMessage { get; set; }

        public bool IsValid()
        {
            Ran = true;
            return Valid;
        }
    }

    [Fact]
    public void Validate_ThrowsTheFirstFailingMessageAndRunsNoneAfterIt()
    {
        var later = new Validation { ErrorMessage = "second" };
        // Order matters here: the first check passes, the second fails with "first", and the third
        // would fail with "second" if it were reached.
        var validators = new IInputValidation[] { new Validation { Valid = true }, new Validation { ErrorMessage = "first" }, later };

        var error = Assert.Throws<InvalidOperationException>(() => new InputValidationService().Validate(validators));

        Assert.Equal("first", error.Message);
        Assert.False(later.Ran);
    }

    [Fact]
    public void Validate_PassesWhenAllPassOrNoneAreGiven()
    {
        var service = new InputValidationService();
        service.Validate(new IInputValidation[] { new Validation { Valid = true }, new Validation { Valid = true } });
        service.Validate(new List<IInputValidation>());
    }
}

// NodeServices is one process-wide instance, so every test that sets the current model stays here.
public class NodeServicesTests
{
    private static Document Project(string version) => new(new Application(version), DisplayUnitType.DUT_MILLIMETERS);

    // Closes the model open before, as the host does when another one is opened.
    private static NodeServices ServicesFor(Document document)
    {
        // In the stub, Close sets the earlier document's IsValidObject to false, so that document
        // counts as closed when NodeServices is read again.
        DocumentManager.Instance.CurrentDBDocument?.Close();
        DocumentManager.Instance.CurrentDBDocument = document;
        return NodeServices.Instance;
    }

    [Fact]
    public void Instance_ReadsItsSettingsFromTheProjectDocument()
    {
        var document = Project("2020");

        var services = ServicesFor(document);

        var lines = document.Settings.Categories[BuiltInCategory.OST_Lines];
        Assert.Same(document, services.RevitDocument);
        Assert.Equal(2020, services.RevitVersion);
        Assert.Same(document.Create, services.ElementFactory);
        Assert.Same(lines, services.LineStyleCategory);
        Assert.Same(lines.GetGraphicsStyle(GraphicsStyleType.Projection), services.DefaultLineStyle);
        Assert.Equal(document.Application.ShortCurveTolerance, services.ShortCurveTolerance);
        // Compared through IntegerValue because the stub's ElementId has no value equality of its
        // own.
        Assert.Equal(LinePatternElement.GetSolidPatternId().IntegerValue, services.SolidLinePatternId.IntegerValue);
        // ':' and '{' are in the invalid-character pattern, while "Level 1" holds none of its
        // characters.
        Assert.Matches(services.InvalidCharacterRegex, "A:B");
        Assert.Matches(services.InvalidCharacterRegex, "x{1}");
        Assert.DoesNotMatch(services.InvalidCharacterRegex, "Level 1");
    }

    [Fact]
    public void Instance_IsRebuiltFromTheFamilyDocumentOnceTheModelIsClosed()
    {
        var previous = ServicesFor(Project("2020"));
        var family = new Document(new Application("2020"), DisplayUnitType.DUT_MILLIMETERS, BuiltInCategory.OST_GenericModel);

        var services = ServicesFor(family);

        Assert.NotSame(previous, services);
        Assert.Same(family.FamilyCreate, services.ElementFactory);
        Assert.Same(family.OwnerFamily.FamilyCategory, services.LineStyleCategory);
    }

    [Fact]
    public void GetSystemsAnalysisReportViewType_UsesTheOldValueBeforeRevit2020()
    {
        // The Application's version string decides the result: "2019" gives 126 and "2021" gives
        // the fallback 125.
        Assert.Equal((ViewType)126, ServicesFor(Project("2019")).GetSystemsAnalysisReportViewType());
        Assert.Equal((ViewType)125, ServicesFor(Project("2021")).GetSystemsAnalysisReportViewType());
    }
}
