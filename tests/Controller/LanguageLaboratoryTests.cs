using System.Linq;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Gui.ViewModels;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using Jalredex.MPJ6Controller.Modules.LanguageLaboratory;
using NortaTra;
using NortaTra.DeviceCommands;
using NortaTra.Terminals.Commands;
using Xunit;

namespace MPJ6Tests.Controller
{
    /// <summary>
    /// The language-laboratory jobs through DeviceSingleton (USB link to the main-unit stand-in) and the
    /// language-laboratory classes, asserting what the stand-in holds afterwards.
    /// </summary>
    [Collection("MainUnit")]
    public class LanguageLaboratoryTests
    {
        private readonly MainUnitFixture _unit;
        private readonly DeviceSingleton _device = DeviceSingleton.Instance;

        public LanguageLaboratoryTests(MainUnitFixture unit)
        {
            _unit = unit;
            _device.Init(new Settings { IsWiFiEnabled = false });
        }

        private GuiStudentTerminal Student(int index)
        {
            return new GuiStudentTerminal(_device.StudentTerminals[index], null);
        }

        [Fact]
        public void AllMicsOnOverSeveralTeamsAndOneMicOffReachTheUnit()
        {
            var first = new Team(ENUM_GROUPS.GROUP1, "Group 1", ENUM_AUDIO_INPUTS.AUDIO_INPUT1);
            first.StudentTerminals.Add(Student(0));
            var team = new Team(ENUM_GROUPS.GROUP2, "Group 2", ENUM_AUDIO_INPUTS.AUDIO_INPUT1);
            team.StudentTerminals.Add(Student(1));
            var empty = new Team(ENUM_GROUPS.GROUP3, "Group 3", ENUM_AUDIO_INPUTS.AUDIO_INPUT1);

            Team.SetAllMicsOn(new[] { first, team, empty }, true);
            GuiStudentTerminal second = team.StudentTerminals[0];
            GuiStudentTerminal.SetMicOn(second, false);
            GuiStudentTerminal.SendMicOnCommand(_device, second);

            Assert.Equal(1, _unit.State.MicrophoneOn[(int)ENUM_TERMINALS.TERMINAL1]);
            Assert.Equal(0, _unit.State.MicrophoneOn[(int)ENUM_TERMINALS.TERMINAL2]);
            TerminalLedColorMode led = TerminalLedConstants.MicOn_LedColorMode;
            Assert.Equal(new byte[] { led.B, led.G, led.R, (byte)led.Mode },
                _unit.State.Terminals[(byte)ENUM_TERMINALS.TERMINAL1].Settings[ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_LEDS]);
        }

        [Fact]
        public void TeamRoutesHeadphonesAudioInputAndTeacher()
        {
            var team = new Team(ENUM_GROUPS.GROUP3, "Group 3", ENUM_AUDIO_INPUTS.AUDIO_INPUT2);
            team.StudentTerminals.Add(Student(2));
            var teacher = (TeacherTerminal)_device.MasterTerminals[0];

            team.SetAllHeadphonesToThisTeam();
            _device.ConnectAudioInputToTeams(team.SelectedAudioInputCode, Team.TeamIdToTeamMask(team.ID));
            teacher.TeamId = team.ID;
            teacher.ConnectedToTeams = Team.TeamIdToTeamMask(team.ID);
            _device.SetMasterTerminalHeadphonesTeam(teacher, true);
            _device.SetMasterTerminalMicOn(teacher.ID, teacher.ConnectedToTeams);

            Assert.Equal((byte)ENUM_GROUPS.GROUP3, _unit.State.HeadphonesGroup[(int)ENUM_TERMINALS.TERMINAL3]);
            Assert.Equal((ushort)TeamMask.Team3, _unit.State.AudioInputGroups[(int)ENUM_AUDIO_INPUTS.AUDIO_INPUT2]);
            Assert.Equal((byte)ENUM_GROUPS.GROUP3, _unit.State.MasterHeadphonesGroup[(int)ENUM_TERMINALS.TERMINAL_MASTER1]);
            Assert.Equal((ushort)TeamMask.Team3, _unit.State.MasterMicrophoneGroups[(int)ENUM_TERMINALS.TERMINAL_MASTER1]);
        }

        [Fact]
        public void TeacherMicGoesToTheTeamSelectedWhenToAllTeamsEnds()
        {
            var teacher = (TeacherTerminal)_device.MasterTerminals[0];
            teacher.MicToAllTeams = false;
            teacher.TeamId = ENUM_GROUPS.GROUP1;
            teacher.ConnectedToTeams = Team.TeamIdToTeamMask(ENUM_GROUPS.GROUP1);

            teacher.MicToAllTeams = true;
            _device.SetMasterTerminalMicOn(teacher.ID, teacher.ConnectedToTeams);
            Assert.Equal(0xFFFF, _unit.State.MasterMicrophoneGroups[(int)ENUM_TERMINALS.TERMINAL_MASTER1]);
            teacher.TeamId = ENUM_GROUPS.GROUP3; // another team selected: the main page keeps the mask while to all teams
            teacher.MicToAllTeams = false;
            _device.SetMasterTerminalMicOn(teacher.ID, teacher.ConnectedToTeams);

            Assert.Equal((ushort)TeamMask.Team3, _unit.State.MasterMicrophoneGroups[(int)ENUM_TERMINALS.TERMINAL_MASTER1]);
        }

        [Fact]
        public void DspModeIsSetAndReadBack()
        {
            _device.SetDspMode(ENUM_DSP_MODES.DSP_MODE_BANDPASS);

            Assert.Equal(new byte[] { 1, 1 }, _unit.State.DspModes);
            Assert.Equal(ENUM_DSP_MODES.DSP_MODE_BANDPASS, _device.GetDspMode());
        }

        [Fact]
        public void InterpretationModeRoutesLanguageAndInterpreter()
        {
            byte[] options = (byte[])_unit.State.Options.Clone();
            _unit.State.Options[0] = 32;
            _unit.State.Options[1] = (byte)((options[1] & ~HardwareConfigOpt1_Masks.SIM_INTERPRETATION_MODE_MASK) | (byte)ENUM_SIM_INTERPRETATION_MODE.STM_2LANG_2930);
            try
            {
                _device.Init(new Settings { IsWiFiEnabled = false });
            }
            finally
            {
                _unit.State.Options = options;
            }
            var viewModel = new InterpretationModePageViewModel(_device);
            var language = new Language(ENUM_GROUPS.GROUP2, "Interpreter 1", "English");
            InterpreterTerminal interpreter = viewModel.Interpreter1;

            interpreter.TeamId = ENUM_GROUPS.GROUP1;
            interpreter.ConnectedToTeams = Team.TeamIdToTeamMask(language.ID);
            _device.SetMasterTerminalMicOn(interpreter.ID, interpreter.ConnectedToTeams);
            _device.SetMasterTerminalHeadphonesTeam(interpreter, false);
            _device.SetTerminalHeadphones(ENUM_TERMINALS.TERMINAL1, language.ID);

            Assert.Equal((ushort)TeamMask.Team2, _unit.State.MasterMicrophoneGroups[(int)ENUM_TERMINALS.TERMINAL_INTERPRETER1]);
            Assert.Equal((byte)ENUM_GROUPS.GROUP1, _unit.State.HeadphonesGroup[(int)ENUM_TERMINALS.TERMINAL_INTERPRETER1]);
            Assert.Equal((byte)ENUM_GROUPS.GROUP2, _unit.State.HeadphonesGroup[(int)ENUM_TERMINALS.TERMINAL1]);
        }

        [Fact]
        public void TerminalVolumeReachesTheTerminal()
        {
            var viewModel = new TerminalsVolumeControlPageViewModel(_device, false);
            TerminalBase terminal = viewModel.Terminals.OfType<StudentTerminal>().First();

            DeviceResponse response = _device.TerminalModuleCommand_SetVolume(terminal.ID, 7);

            Assert.True(response.Is(ENUM_RESPONSES.RESPONSE_DATA));
            Assert.Equal(new byte[] { 7 }, _unit.State.Terminals[(byte)terminal.ID].Settings[ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_VOLUME]);
        }

        [Fact]
        public void AllTerminalsVolumeReachesEveryTerminal()
        {
            var viewModel = new TerminalsVolumeControlPageViewModel(_device, false);
            TerminalBase all = viewModel.Terminals.Last();

            DeviceResponse response = _device.TerminalModuleCommand_SetVolume(all.ID, 5);

            Assert.True(response.Is(ENUM_RESPONSES.RESPONSE_DATA));
            Assert.All(_unit.State.Terminals.Values,
                module => Assert.Equal(new byte[] { 5 }, module.Settings[ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_VOLUME]));
        }

        [Fact]
        public void TerminalThatDoesNotAnswerGivesNoResponse()
        {
            DeviceResponse response = _device.TerminalModuleCommand_SetVolume(ENUM_TERMINALS.TERMINAL40, 7);

            Assert.True(response.Is(ENUM_RESPONSES.RESPONSE_TERMINAL_NO_RESPONSE));
        }

        [Fact]
        public void AmplifierPowerInputVolumeMuteAndMixingReachTheUnit()
        {
            Amplifier amplifier = _device.Amplifier;
            amplifier.IsPowerOn = true;
            amplifier.SelectedAudioInputCode = ENUM_AUDIO_INPUTS.AUDIO_INPUT3;
            amplifier.Volume = 20;
            amplifier.MixingVolume = 5;
            amplifier.IsMixingInactive = false;

            _device.WriteAmplifierPowerOn();
            _device.WriteAmplifierAudioInput();
            _device.WriteAmplifierVolume();
            Assert.True(_unit.State.AmplifierPowerOn);
            Assert.Equal((byte)ENUM_AUDIO_INPUTS.AUDIO_INPUT3, _unit.State.AmplifierInput[0]);
            Assert.Equal(new byte[] { 40, 40, 40, 40, 10, 0 }, _unit.State.AmplifierVolume);

            amplifier.IsMuted = true;
            _device.WriteAmplifierMute();
            amplifier.IsMuted = false;
            Assert.Equal(new byte[] { 0, 0, 0, 0, 10, 0 }, _unit.State.AmplifierVolume);
        }
    }
}
