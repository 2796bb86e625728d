/*
 * Scans a code on a screen showing the given title, instructions and cancel text, reporting the
 * code or the exception through delegates.
 */
using System;
using System.Threading.Tasks;

namespace ElteVan.GUI.Services.Contracts {
	
	public interface IScanService {

		Task ScanCode(String title, String instructions, String cancelButtonText, ScanSuccessDelegate success, ScanFailedDelegate error) ; 
	}

	public delegate void ScanSuccessDelegate(string code);
	public delegate void ScanFailedDelegate(Exception error);
}
