using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Android.App;
using Android.Runtime;

[assembly: UsesPermission(Android.Manifest.Permission.CallPhone)]

[assembly: UsesPermission(Android.Manifest.Permission.WriteExternalStorage)]
[assembly: AssemblyTitle("BradaLio.Android")]
[assembly: AssemblyDescription("BradaLio.Android")]
[assembly: AssemblyConfiguration("")]
[assembly: Guid("cac48c83-1222-408e-a9c2-84ce4f4b06a8")]


// Information about this assembly is defined by the following attributes. 
// Change them to the values specific to your project.

[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("")]
[assembly: AssemblyCopyright("Copyright ©  2019")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}".
// The form "{Major}.{Minor}.*" will automatically update the build and revision,
// and "{Major}.{Minor}.{Build}.*" will update just the revision.

[assembly: AssemblyVersion("1.0.0.0")]
