/*
 * Declares a scan for annotated classes within the given namespace names.
 */
using System;
namespace strange.extensions.implicitBind.api
{
	public interface IImplicitBinder
	{
		void ScanForAnnotatedClasses(String[] usingNamespaces);
	}
}
