// Stand-in for WPF's PresentationCore (Mono has no WPF), part for PELVAVEL-TOOLS (025): the types its
// WPF parts take in their signatures, so that the plug-in's types load. Used at run time only.
