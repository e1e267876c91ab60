// The engine's own pipeline implements IVShellFileNodeProcessor, and this assembly lies in every
// plug-in folder beside the plug-ins built against it: the scanner must not list it as a plug-in.
[assembly: GarreLix.Assemblies.ExcludeAssembly]
