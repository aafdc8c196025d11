// Stands in for Prime31's P31 rest-kit namespaces (P31, P31RestKit, P31.RestKit, P31.RestKit.MiniJSON): src/ names them in using lines only.
namespace P31.RestKit.MiniJSON
{
	internal static class NamespaceHolder { }
}

namespace P31RestKit
{
	internal static class NamespaceHolder { }
}
