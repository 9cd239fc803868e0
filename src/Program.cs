/*
 * Builds the web host with MVC and the partial-to-string renderer as a singleton, and registers
 * the mapper profiles on the static Mapper. It then routes errors to /Home/Error and serves
 * controllers on the default route.
 */
using AutoMapper;
using CDA.Viewer.Profiles;
using CDA.Viewer.Profiles.DocumentSectionProfiles;
using CDA.Viewer.Utils;
using CDA.Viewer.Utils.Interfaces;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews();
builder.Services.AddSingleton<IRazorPartialToStringRenderer, RazorPartialToStringRenderer>();

var app = builder.Build();
// The profiles map through the static Mapper, which may be initialized once per process.
Mapper.Initialize(cfg =>
{
    cfg.AddProfile<PatientSummaryMapperProfile>();
    cfg.AddProfile<CDAValueTypesMapperProfile>();
    cfg.AddProfile<IdentitiesMapperProfile>();
    cfg.AddProfile<ObservationMapperProfile>();
    cfg.AddProfile<SectionEntriesMapperProfile>();
    cfg.AddProfile<TextSectionsMapperProfiles>();
    // This profile takes the app's service provider, which exists only after Build, so
    // Mapper.Initialize has to run after Build.
    cfg.AddProfile(new DocumentSectionMapperProfile(app.Services));
});

app.UseExceptionHandler("/Home/Error");
app.MapDefaultControllerRoute();
app.Run();

public partial class Program { }
