using System.Reflection;
using System.Runtime.InteropServices;

// ProjectInstaller reads the company for the installer's log folder, and
// AutenticacaoService.ConsultaVersaoDoServico answers with the version.
[assembly: AssemblyTitle("VeldeVik")]
[assembly: AssemblyDescription("Serviço da aplicação SelleZa")]
[assembly: AssemblyCompany("SelleZa")]
[assembly: AssemblyProduct("SelleZa Service")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
