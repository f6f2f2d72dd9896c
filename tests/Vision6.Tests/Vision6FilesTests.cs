/*
 * Deserializes default.xml and Hotkeys.xml, copied beside the test binaries under Vision6Files,
 * with XmlSerializer into the program's Tellevio_Vision6 and Vision6_Hotkeys types. It checks the
 * shape the program relies on: profiles 0 to 6 in order with no missing part, settings within
 * range, and hotkey ids 0 to 23 in order on modifier combinations the grid offers.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;

namespace Vision6.Tests
{
    /// <summary>
    /// The files Vision6 ships (002_Vision6/Files), read with the program's own xsd classes as
    /// OSDMenu and Hotkeys read them.
    /// </summary>
    public class Vision6FilesTests
    {
        /// <summary>
        /// Makes a serializer for T on each call; the using closes the file even when deserializing
        /// throws.
        /// </summary>
        static T Read<T>(string name)
        {
            using (Stream s = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Vision6Files", name)))
                return (T)new XmlSerializer(typeof(T)).Deserialize(s);
        }

        [Fact]
        public void DefaultXmlHoldsProfilesZeroToSixCompleteAndTheSettings()
        {
            Tellevio_Vision6 options = Read<Tellevio_Vision6>("default.xml");

            // OSDMenu.CheckProfilData indexes Profil[0..6]; Load_Profile and SaveProfil use every part.
            Assert.Equal(Enumerable.Range(0, 7).Select(i => (byte)i), options.Profil.Select(p => p.id));
            Assert.All(options.Profil, p => Assert.DoesNotContain(null, new object[] { p.Window, p.Camera, p.Picture, p.Picture.RealColor,
                p.Picture.Grayscale, p.Picture.PseudoColor, p.PseudoColor_Options, p.KameraTeilung, p.Cam2_Camera, p.Cam2_Picture,
                p.Cam2_Picture.RealColor, p.Cam2_Picture.Grayscale, p.Cam2_Picture.PseudoColor, p.Cam2_PseudoColor_Options }));
            Assert.NotNull(options.Einstellungen);
            // Profiles must be 1 to 6 and Transparenz 0.1 to 1.0, both bounds included.
            Assert.InRange(options.Einstellungen.Profiles, 1, 6);
            Assert.InRange(options.Einstellungen.Transparenz, 0.1, 1.0);
        }

        [Fact]
        public void HotkeysXmlHasOneEntryPerIdOnModifiersTheGridOffers()
        {
            Vision6_Hotkeys hotkeys = Read<Vision6_Hotkeys>("Hotkeys.xml");
            int[] offered = { 1, 2, 3, 4, 5, 6, 8, 9, 10, 12 };   // HK_PrimKeys

            // Ids must be exactly 0 to 23 in file order, so a gap, a duplicate or a reordering
            // fails.
            Assert.Equal(Enumerable.Range(0, 24).Select(i => (byte)i), hotkeys.Hotkey.Select(h => h.id));
            foreach (Vision6_HotkeysHotkey h in hotkeys.Hotkey)
            {
                // Adds the usual hotkey bit values (Alt 1, Control 2, Shift 4, Windows 8), with
                // NOREPEAT counting 0; Control+Shift gives 6, which is offered, while
                // Shift+Windows gives 12, also offered.
                int mod = h.Modifier.Sum(m => m == Modifiers.MOD_ALT ? 1 : m == Modifiers.MOD_CONTROL ? 2 : m == Modifiers.MOD_Shift ? 4 : m == Modifiers.MOD_Window ? 8 : 0);
                Assert.Contains(mod, offered);
                // Hotkeys.SaveHotkeys stores zoom plus and minus (ids 1 and 2) without NOREPEAT only.
                Assert.Equal(h.id == 1 || h.id == 2, !h.Modifier.Contains(Modifiers.MOD_NOREPEAT));
            }
        }
    }
}
