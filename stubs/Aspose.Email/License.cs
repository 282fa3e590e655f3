// Stands in for Aspose.Email.License: no licence is ever accepted here.
using System;
using System.IO;

namespace Aspose.Email
{
	public class License
	{
		// Refuses every licence, as the stand-in has nothing to unlock.
		public void SetLicense(Stream stream)
		{
			throw new InvalidOperationException("Aspose.Email stand-in: licences are not accepted.");
		}
	}
}
