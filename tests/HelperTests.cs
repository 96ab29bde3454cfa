using Contract.Common;
using Contract.MappingsLib;
using Ixtelin.Synapse3.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml.Linq;
using Xunit;

namespace Ixtelin.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// Green and Blue are fixed at 128 and 0. The marker text is inserted as given, so an empty
        /// string yields a Stop with no marker attribute at all.
        /// </summary>
        private static string Stop(string marker, int red)
        {
            return "<Stop " + marker + "><Color><Red>" + red + "</Red><Green>128</Green><Blue>0</Blue></Color></Stop>";
        }

        [Fact]
        public void RzConverterReadsPatternsAndColoursFromXml()
        {
            // The asserts expect markers divided by 100: 0 and 50 become 0.0 and 0.5, and 100
            // becomes 1.0. The custom pattern reads lower-case "stop" elements, because Replace
            // renames both the opening and closing tag.
            RzPresetPattern preset = RzConverter.ToPresetPattern(XElement.Parse("<Pattern id=\"Sunrise\">" + Stop("marker=\"0\"", 255) + Stop("marker=\"50\"", 10) + "</Pattern>"));
            RzPatternItem custom = RzConverter.ToCustomPattern(XElement.Parse("<Custom>" + Stop("marker=\"100\"", 1).Replace("Stop", "stop") + "</Custom>"));

            Assert.Equal("Sunrise", preset.Id);
            Assert.Equal(new[] { 0.0, 0.5 }, new[] { preset.Pattern.Stops[0].Stop, preset.Pattern.Stops[1].Stop });
            Assert.Equal(255, preset.Pattern.Stops[0].Color.Red);
            Assert.Equal(128, preset.Pattern.Stops[1].Color.Green);
            Assert.Equal(1.0, custom.Stops[0].Stop);
            // Each safe conversion returns its second argument when the text fails. "two" is not a
            // number and gives 9, and "300" is too large for a byte and gives 7.
            Assert.Equal(2.5, RzConverter.SafeStringToDouble("2.5", 0));
            Assert.Equal(9, RzConverter.SafeStringToDouble("two", 9));
            Assert.Equal(200, RzConverter.SafeStringToByte("200", 0));
            Assert.Equal(7, RzConverter.SafeStringToByte("300", 7));
            // ToBool is expected to be false for " False" with its leading space, for "0" and for
            // null, and true for "yes". ToString(true) is expected to give "1".
            Assert.False(RzConverter.ToBool(" False") || RzConverter.ToBool("0") || RzConverter.ToBool(null));
            Assert.True(RzConverter.ToBool("yes"));
            Assert.Equal("1", RzConverter.ToString(true));
        }

        [Fact]
        public void BadMarkersAndMissingAttributesAreDropped()
        {
            // Only the stop with marker 25 and red 3 is expected to survive. The stop with a
            // non-numeric marker and the one with no marker are both dropped. A Pattern with no id
            // attribute is expected to give null as a whole.
            RzPresetPattern preset = RzConverter.ToPresetPattern(XElement.Parse("<Pattern id=\"P\">" + Stop("marker=\"abc\"", 1) + Stop("", 2) + Stop("marker=\"25\"", 3) + "</Pattern>"));

            Assert.Equal(3, preset.Pattern.Stops[0].Color.Red);
            Assert.Single(preset.Pattern.Stops);
            Assert.Null(RzConverter.ToPresetPattern(XElement.Parse("<Pattern>" + Stop("marker=\"25\"", 3) + "</Pattern>")));
        }

        [Fact]
        public void SafeStringToIntTakesHexAndDecimalElseTheDefault()
        {
            // Hex is read only with the 0x prefix, so "0x1F" is 31. "1F", "0xZZ" and the empty
            // string all fall back to the default.
            Assert.Equal(31, RzConverter.SafeStringToInt("0x1F", 0));
            Assert.Equal(42, RzConverter.SafeStringToInt("42", 0));
            Assert.Equal(-1, RzConverter.SafeStringToInt("0xZZ", -1));
            Assert.Equal(-1, RzConverter.SafeStringToInt("1F", -1));
            Assert.Equal(5, RzConverter.SafeStringToInt("", 5));
        }

        [Fact]
        public void FormatWithFillsTokensAndPluginImagesAreDownloaded()
        {
            // Tokens are filled from the anonymous object's properties by name, and a format after
            // a colon is applied: LAYOUT 1 with D3 becomes 001.
            Assert.Equal("515_2_001.png", "{PID}_{EDITIONID}_{LAYOUT:D3}.png".FormatWith(new { PID = 515, EDITIONID = 2, LAYOUT = 1 }));
            string folder = Path.GetFullPath("../PluginImages");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "515_2_1.png"), new byte[300]);
            PutImage("/plugin-images/515_2_1.png", "image/png");

            // The size "large" maps to the plain file name. The method is expected to return the
            // relative path, not the full one.
            string path = new PluginItems().getPluginImage("515", "2", "1", "large");

            Assert.Equal("../PluginImages/515_2_1.png", path);
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Path.Combine(folder, "515_2_1.png")));
            // The folder is deleted with its contents so later runs start without it.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void NonImageResponseWritesNothingButGivesThePath()
        {
            // With a text/html content type, the answer is not written as an image, yet the path
            // is still returned. The size "thumbnail" is expected to add the _selector suffix.
            string folder = Path.GetFullPath("../PluginImages");
            PutImage("/plugin-images/516_0_1_selector.png", "text/html");

            Assert.Equal("../PluginImages/516_0_1_selector.png", new PluginItems().getPluginImage("516", "0", "1", "thumbnail"));
            Assert.False(File.Exists(Path.Combine(folder, "516_0_1_selector.png")));
        }

        private static void PutImage(string path, string contentType)
        {
            ByteArrayContent body = new ByteArrayContent(new byte[] { 137, 80, 78, 71 });
            body.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            ServiceStandIn.Put(path, body);
        }

        [Fact]
        public void KeyHelperNamesKeysAndAssignments()
        {
            KeyHelper keys = new KeyHelper();
            Mapping shiftedOne = new Mapping { KeyGroup = new KeyGroup { KeyAssignment = new KeyAssignment { Scancode = 0x02, Modifier = Modifier.Shift } } };

            // GetKeyText reads the field that matches InputType. Page 7, usage 4 is expected to be
            // named "A", and DKM, mouse, d-pad and controller inputs give their own text.
            // Undefined gives "Invalid Input", and a null mapping gives an empty string.
            Assert.Equal("A", keys.GetKeyText(new Mapping { InputType = InputType.Key, KeyInput = new KeyInput { HID_Page = 7, HID_Id = 4 } }));
            Assert.Equal("Invalid Input", keys.GetKeyText(new Mapping { InputType = InputType.Undefined }));
            Assert.Equal("D_M2", keys.GetKeyText(new Mapping { InputType = InputType.DKM, DKMInput = DKMInput.D_M2 }));
            Assert.Equal("LeftClick", keys.GetKeyText(new Mapping { InputType = InputType.Mouse, MouseInput = "LeftClick" }));
            Assert.Equal("Up", keys.GetKeyText(new Mapping { InputType = InputType.DPAD, DPADInput = "Up" }));
            Assert.Equal("A Button", keys.GetKeyText(new Mapping { InputType = InputType.Controller, ControllerInput = "A Button" }));
            Assert.Equal(string.Empty, keys.GetKeyText(null));
            Assert.Equal("Space", keys.GetKeyByPageIDHID(7, 0x2C));
            // GetAssignmentText accepts a raw scancode or a Mapping. With Shift, scancode 0x02 is
            // expected as "!", but once the mapping also carries a DKMInput, that input's text
            // without its D_ prefix is expected instead.
            Assert.Equal("Q", keys.GetAssignmentText((ushort)0x10));
            Assert.Equal("!", keys.GetAssignmentText(shiftedOne));
            shiftedOne.DKMInput = DKMInput.D_M5;
            Assert.Equal("M5", keys.GetAssignmentText(shiftedOne));
            // With no modifier, scancode 0x02 gives "1". In the second mapping, VirtualKey 9 is
            // also set next to scancode 0x7F, and "Tab" is expected.
            Assert.Equal("1", keys.GetAssignmentTextForCharlotte(new Mapping { KeyGroup = new KeyGroup { KeyAssignment = new KeyAssignment { Scancode = 0x02 } } }));
            Assert.Equal("Tab", keys.GetAssignmentTextForCharlotte(new Mapping { KeyGroup = new KeyGroup { KeyAssignment = new KeyAssignment { Scancode = 0x7F, VirtualKey = 9 } } }));
            // ParseEnum is expected to ignore case.
            Assert.Equal(InputType.DPAD, keys.ParseEnum<InputType>("dpad"));
        }

        [Fact]
        public void UnknownHidUsageHasNoName()
        {
            KeyHelper keys = new KeyHelper();

            // A usage that is not in the table and a page the helper does not name both give an
            // empty string rather than an exception.
            Assert.Equal(string.Empty, keys.GetKeyByPageIDHID(7, 0x99));
            Assert.Equal(string.Empty, keys.GetKeyByPageIDHID(12, 4));
        }

        [Fact]
        public void ModelsRaiseRealChangesWithOldAndNewValuesAndCompareNavigation()
        {
            List<string> changes = new List<string>();
            // The handler casts the arguments to the generic PropertyChangedEventArgs for string
            // or int. Only properties of those two types are set below.
            PropertyChangedEventHandler record = (sender, e) =>
            {
                PropertyChangedEventArgs<string> text = e as PropertyChangedEventArgs<string>;
                PropertyChangedEventArgs<int> number = e as PropertyChangedEventArgs<int>;
                changes.Add(e.PropertyName + ":" + (text != null ? text.PreviousValue + ">" + text.CurrentValue : number.PreviousValue + ">" + number.CurrentValue));
            };
            KeyMapEntity key = new KeyMapEntity();
            UserNavigationModel page = new UserNavigationModel { DeviceName = "Mouse" };
            key.PropertyChanged += record;
            page.PropertyChanged += record;

            // Setting an equal value again raises nothing. Each event carries the previous value,
            // so an unset string shows as nothing before ">" and an unset int as 0.
            key.Name = "Macro 1";
            key.Name = "Macro 1";
            key.Index = 3;
            page.MenuItem = "Customize";
            page.SubMenuItemIndex = 2;
            page.SubMenuItemIndex = 2;

            Assert.Equal(new[] { "Name:>Macro 1", "Index:0>3", "MenuItem:>Customize", "SubMenuItemIndex:0>2" }, changes);
            // Equals is expected to compare MenuItem, DeviceName and SubMenuItemIndex. Once page
            // has a DeviceInfo, a model without a DeviceName but with a separately built Device of
            // the same Handle and Product_ID is still expected to be equal.
            Assert.True(page.Equals(new UserNavigationModel { MenuItem = "Customize", DeviceName = "Mouse", SubMenuItemIndex = 2 }));
            Assert.False(page.Equals(new UserNavigationModel { MenuItem = "Customize", DeviceName = "Keyboard", SubMenuItemIndex = 2 }));
            page.DeviceInfo = new Device { Handle = 5, Product_ID = 77 };
            Assert.True(page.Equals(new UserNavigationModel { MenuItem = "Customize", SubMenuItemIndex = 2, DeviceInfo = new Device { Handle = 5, Product_ID = 77 } }));
            Assert.False(page.Equals(new UserNavigationModel { SubMenuItemIndex = 2 }));
        }
    }
}
