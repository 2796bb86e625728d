/*
 * Read-only scan screen styling: header, font and cancel button colors, plus font family,
 * attributes and size for both main text and instructions.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Contracts {
	public interface IScanStyle {

		Color HeaderColor { get; }

		Color FontColor { get; }

		Color CancelButtonColor { get; }

		double FontSize { get; }

		string FontFamily { get; }

		FontAttributes FontAttribute { get; }

		string InstructionsFont { get; }

		FontAttributes InstructionsFontAttribute { get; }

		double InstructionsFontSize { get; }
	}

}
