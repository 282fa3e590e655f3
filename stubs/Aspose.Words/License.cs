// Stands in for Aspose.Words.License: this replacement takes no licence, so SetLicense refuses every one.
using System;
using System.IO;

namespace Aspose.Words
{
	public sealed class License
	{
		public void SetLicense(Stream stream) => throw new InvalidOperationException("This Aspose.Words stand-in accepts no licence.");
	}
}
