using System;
using System.Linq;
using System.Text;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class ActionConverterTests
    {
        private readonly NoahFixture f;

        public ActionConverterTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ConvertersAreRegisteredListedAndConversionIsDoneOrRefused()
        {
            int id;
            INoahClient m = f.Module(out id);
            string path = "converter" + Guid.NewGuid().ToString("N") + ".dll";
            Assert.False(m.RegisterActionConverter(id, NoahVersionType.Noah4, path, 99, 500, 100, true));
            Assert.False(m.RegisterActionConverter(id, NoahVersionType.Noah4, path, 1, 500, 200, true));
            Assert.True(m.RegisterActionConverter(id, NoahVersionType.Noah4, path, 1, 500, 100, true));
            Assert.Contains(m.GetActionConverters(id), a => a.ClassPath(id) == path);
            Assert.Contains("1, 500, 100, True, Noah4, " + path, m.GetFormattedActionConverters(id));
            Assert.True(m.UnregisterActionConverter(id, 1, 500, 100, true));
            Assert.DoesNotContain(m.GetActionConverters(id), a => a.ClassPath(id) == path);
            m.Uninitialize(id);
        }

        [Fact]
        public void XmlIsCheckedAgainstTheSchemaOfItsDataTypeAndFormat()
        {
            string point = "<TonePoints><StimulusFrequency>1000</StimulusFrequency><StimulusLevel>{0}</StimulusLevel></TonePoints>";
            Func<string, byte[]> audiogram = p => Encoding.UTF8.GetBytes("<HIMSAAudiometricStandard><ToneThresholdAudiogram><AudMeasurementConditions>"
                + "<StimulusSignalOutput>AirConductor</StimulusSignalOutput><Ear>Left</Ear></AudMeasurementConditions>" + p
                + "</ToneThresholdAudiogram></HIMSAAudiometricStandard>");
            string result = null;
            Assert.True(f.Client.ValidateXMLAudiogramFormat(f.InstanceID, audiogram(string.Format(point, "25.5")), ref result));
            Assert.True(f.Client.ValidateXMLFormatAction(f.InstanceID, audiogram(string.Format(point, "25.5")), 1, 500, ref result));
            Assert.Null(result);
            Assert.False(f.Client.ValidateXMLAudiogramFormat(f.InstanceID, audiogram(string.Format(point, "loud")), ref result));
            Assert.Contains("StimulusLevel", result);
            Assert.False(f.Client.ValidateXMLAudiogramFormat(f.InstanceID, audiogram("<TonePoints>"), ref result));
            Assert.False(f.Client.ValidateXMLFormatAction(f.InstanceID, audiogram(string.Format(point, "25.5")), 1, 100, ref result));
            Assert.Contains("No schema", result);
        }
    }
}
