/*
 * Exercises each dialog of the application on its own: a test builds the form, loads it with
 * SetData, calls Show, edits its controls by name, clicks a button and reads the result back
 * through GetData or DialogResult. A dialog that a click opens modally is handled by a callback
 * given to Ui.OnDialog before that click, or by Refusal, whose timer reads and closes the message
 * box. The Mic and Spk prefixes match the names the WaveIn and WaveOut stubs give. The host-list
 * tests go through a FormMain whose ini file NewMain rewrites first, so saved hosts can be read
 * back from it or from a second FormMain.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Accord.Video.DirectShow;
using VCapStream.Properties;
using Xunit;

namespace VCapStream.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// Prefixes of the device names. Mic and Spk get the device number plus one, as the WaveIn
		/// and WaveOut stubs build them, so Spk + "2" is WaveOut device 1.
		/// </summary>
		private const string Cam = "Stand-in Camera ", Mic = "Stand-in Microphone ", Spk = "Stand-in Speaker ";
		/// <summary>
		/// Ini text with two saved hosts in host,port,note form; their rows read back as
		/// "alpha,8001,a" and "beta,8002,b".
		/// </summary>
		private const string TwoHosts = "[HOSTS]\r\nHOST_000=alpha,8001,a\r\nHOST_001=beta,8002,b\r\n";
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// Texts come back in the order the names are given, so they can be compared with a fixed
		/// array.
		/// </summary>
		private static string[] Texts(Control root, params string[] names)
		{
			return names.Select(n => Ui.Find<Control>(root, n).Text).ToArray();
		}

		private static bool[] Checks(Control root, params string[] names)
		{
			return names.Select(n => Ui.Find<CheckBox>(root, n).Checked).ToArray();
		}

		// name, text, name, text...
		private static void Set(Control root, params string[] pairs)
		{
			// Names and texts alternate, so the count must be even; with an odd count the last
			// name reads pairs[i + 1] past the end and throws.
			for (int i = 0; i < pairs.Length; i += 2) {
				Ui.Set(root, pairs[i], pairs[i + 1]);
			}
		}

		private static string[] Items(Control root, string name)
		{
			return Ui.Find<ComboBox>(root, name).Items.Cast<object>().Select(o => o.ToString()).ToArray();
		}

		private static void Choose(Control root, string name, string item)
		{
			ComboBox cmb = Ui.Find<ComboBox>(root, name);
			// IndexOf gives -1 for an item not in the list, and SelectedIndex -1 clears the
			// selection instead of throwing, so a misspelt item only shows up later as a wrong
			// value.
			cmb.SelectedIndex = cmb.Items.IndexOf(item);
		}

		/// <summary>
		/// Runs act, answers the FormRingMsg (CMessageBox) it opens and returns its text (null: none).
		/// Another modal dialog is closed as "opened TYPE" instead of hanging.
		/// </summary>
		private static string Refusal(Action act)
		{
			string text = null;
			// A Windows Forms timer ticks on the UI thread whenever messages are pumped, including
			// inside the modal loop that act enters when it opens a dialog, so it can find and
			// answer that dialog while act is still blocked.
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) => {
				// Visible and Modal leave out the form under test, which was opened with Show and
				// so is not modal.
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
				if (box == null) {
					return;
				}
				// Stopped before answering, so this call handles only the first modal form it
				// finds.
				timer.Stop();
				if (box is FormRingMsg) {
					text = Texts(box, "lbl_Message")[0];
					Ui.Click(box, "button1");
					return;
				}
				// Any other modal form is closed so act cannot block forever; its type name
				// becomes the result, so the assertion fails with a readable cause.
				text = "opened " + box.GetType().Name;
				box.Close();
			};
			timer.Start();
			try {
				act();
				Ui.Pump(() => false, 200);
			} finally {
				// Disposed even when act throws, so this timer cannot tick into a later test's
				// dialogs.
				timer.Dispose();
			}
			return text;
		}

		private static FormMain NewMain(string ini = null)
		{
			// The ini beside the test binary. Deleting it first keeps one test's hosts out of the
			// next, and File.Delete does nothing when the file is missing.
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VCapStream.ini");
			File.Delete(path);
			if (ini != null) {
				File.WriteAllText(path, ini);
			}
			return new FormMain();
		}

		/// <summary>
		/// The menu items are private fields of FormHostList found by field name; PerformClick runs
		/// an item's Click handlers without opening the menu. A misspelt name fails with
		/// NullReferenceException, because GetField returns null.
		/// </summary>
		private static void PopMenu(FormHostList frm, string name)
		{
			((ToolStripMenuItem)typeof(FormHostList).GetField(name, Private).GetValue(frm)).PerformClick();
		}

		private static void SelectRows(ListView lst, params int[] rows)
		{
			// Every row is set, so rows not listed lose their selection, and passing no row
			// numbers clears it.
			foreach (ListViewItem item in lst.Items) {
				item.Selected = rows.Contains(item.Index);
			}
		}

		private static string[] Rows(ListView lst)
		{
			// Each row becomes its column texts joined by commas, such as "alpha,8001,a", the same
			// shape as a HOST_ value in TwoHosts.
			return lst.Items.Cast<ListViewItem>().Select(i => string.Join(",", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
		}

		private static string[] IniHosts(FormMain main, int count)
		{
			// Keys are HOST_ plus a three-digit index, HOST_000 for 0 and HOST_012 for 12. Reading
			// one key past the list lets a test expect null there, which proves no stale entry
			// remains.
			return Enumerable.Range(0, count).Select(i => main.m_IniFile["HOSTS", "HOST_" + i.ToString("000"), null]).ToArray();
		}

		/// <summary>The next FormHost gets these texts and OK; shown receives what it opened with.</summary>
		private static void FillHost(string host, string port, string note, string[] shown = null)
		{
			Ui.OnDialog<FormHost>(f => {
				if (shown != null) {
					// The texts the dialog opened with are taken before they are overwritten, so
					// the Edit step can check that it came up holding the selected row; the array
					// lets the callback hand the string back.
					shown[0] = string.Join(",", Texts(f, "txt_Host", "txt_Port", "txt_Note"));
				}
				Set(f, "txt_Host", host, "txt_Port", port, "txt_Note", note);
				Ui.Click(f, "btn_Apply");
			});
		}

		private static stOptions SomeOptions()
		{
			// One fixed set of values, used both to load FormOption and as the base of the
			// expected result; merge audio, call response, view-only connect and default audio
			// input are off, and both startup options are on.
			return new stOptions {
				sVideoDir = "/tmp/v", sVideoFname = "vid", bMergeAudio = false, lRecFrameCount = 100, sSnapDir = "/tmp/s",
				sSnapFname = "pic", nListenPort = 8080, bStartServerAtStartup = true, bShowCallResponse = false,
				bDownOnlyConnect = false, nRingTone = 3, sAudioOutDev = Spk + "2", sDfltCamName = Cam + "1",
				nDfltFrameWidth = 320, nDfltFrameHeight = 240, nDfltFrameRate = 30, bDfltAudioInpEnable = false,
				sDfltAudioInpName = Mic + "1", nDfltAudioSampleRate = 16000, bConnectAtStartup = true,
			};
		}

		// ---- FormOption (J7) ----

		[Fact]
		public void Option_ShowsGivenValuesAndApplyReturnsTheEdited()
		{
			// The five checkboxes the test flips; chk_AudioInp is left out and only read.
			string[] checks = { "chk_MergeAudioToVideo", "chk_StartServerAtStartup", "chk_CallResposeShow", "chk_DownOnlyEnable", "chk_ConnectAtStartup" };
			stOptions opt = SomeOptions();
			using (FormOption frm = new FormOption()) {
				frm.SetData(opt);
				frm.Show();
				Assert.Equal(new[] { "/tmp/v", "vid", "100", "/tmp/s", "pic", "8080", Cam + "1", "320x240", "30", Mic + "1", "16000" },
					Texts(frm, "txt_VideoDir", "txt_VideoFile", "txt_FrameCount", "txt_SnapshotDir", "txt_SnapshotFile", "txt_Port",
						"lbl_CameraDevice", "lbl_FrameSize", "lbl_FrameRate", "lbl_AudioInp", "lbl_AudioSampleRate"));
				// The order is checks, then chk_AudioInp: merge false, server at startup true,
				// call response false, view-only false, connect at startup true and audio input
				// false, as SomeOptions sets them.
				Assert.Equal(new[] { false, true, false, false, true, false }, Checks(frm, checks.Concat(new[] { "chk_AudioInp" }).ToArray()));
				Assert.Equal(3, Ui.Find<ComboBox>(frm, "combo_RingTone").SelectedIndex);
				// The sound output list is WaveOut's devices, the given one selected.
				Assert.Equal(new[] { Spk + "1", Spk + "2" }, Items(frm, "cmb_AudioDev"));
				Assert.Equal(Spk + "2", Texts(frm, "cmb_AudioDev")[0]);

				Set(frm, "txt_VideoDir", "/v2", "txt_VideoFile", "rec", "txt_FrameCount", "250", "txt_SnapshotDir", "/s2",
					"txt_SnapshotFile", "shot", "txt_Port", "9123");
				foreach (string chk in checks) {
					// Flipping with ^= true turns every flag into the opposite of its SomeOptions
					// value, which want mirrors below.
					Ui.Find<CheckBox>(frm, chk).Checked ^= true;
				}
				Ui.Find<ComboBox>(frm, "combo_RingTone").SelectedIndex = 1;
				Choose(frm, "cmb_AudioDev", Spk + "1");
				Ui.Click(frm, "btn_Apply");
				Assert.Equal(DialogResult.OK, frm.DialogResult);
				frm.GetData(ref opt);
			}
			// want starts from SomeOptions and changes only what was edited, so comparing the
			// whole value also proves that the camera and audio input fields came back untouched.
			stOptions want = SomeOptions();
			want.sVideoDir = "/v2"; want.sVideoFname = "rec"; want.lRecFrameCount = 250; want.sSnapDir = "/s2"; want.sSnapFname = "shot";
			want.nListenPort = 9123; want.bMergeAudio = true; want.bStartServerAtStartup = false; want.bShowCallResponse = true;
			want.bDownOnlyConnect = true; want.bConnectAtStartup = false; want.nRingTone = 1; want.sAudioOutDev = Spk + "1";
			Assert.Equal(want, opt);
		}

		/// <summary>
		/// Port and frame count are judged separately: in the 65535 row the port is refused and
		/// stays 8080, while a frame count of 0 is taken. Here FormOption refuses port 65535, which
		/// FormHost accepts below.
		/// </summary>
		[Theory]
		[InlineData("abc", "-1", 8080, 100)]
		[InlineData("0", "many", 8080, 100)]
		[InlineData("65535", "0", 8080, 0)]
		[InlineData("65534", "25", 65534, 25)]
		[InlineData("1", "7", 1, 7)]
		public void Option_BadPortOrFrameCountKeepsThePrevious(string port, string count, int wantPort, long wantCount)
		{
			stOptions opt = SomeOptions();
			using (FormOption frm = new FormOption()) {
				frm.SetData(opt);
				frm.Show();
				Set(frm, "txt_Port", port, "txt_FrameCount", count);
				Ui.Click(frm, "btn_Apply");
				frm.GetData(ref opt);
			}
			Assert.Equal(wantPort, opt.nListenPort);
			Assert.Equal(wantCount, opt.lRecFrameCount);
		}

		[Fact]
		public void Option_FolderButtonsOpenThePickerAlsoForAnEmptyFolder()
		{
			stOptions opt = SomeOptions();
			opt.sVideoDir = "";
			opt.sSnapDir = "";
			using (FormOption frm = new FormOption()) {
				frm.SetData(opt);
				frm.Show();
				foreach (string btn in new[] { "btn_VideoDirRef", "btn_SnapshotDirRef" }) {
					// Reset to null for each button, so the assertion fails unless the callback
					// ran for this button's dialog.
					string title = null;
					Ui.OnDialog<Form>(f => { title = f.Text; f.Close(); }, f => f != frm);
					Ui.Click(frm, btn);
					Assert.Equal(btn == "btn_VideoDirRef" ? Resources.IDS_SELECT_VIDEO_SAVE_FOLDER : Resources.IDS_SELECT_SNAPSHOT_SAVE_FOLDER, title);
				}
			}
		}

		[Fact]
		public void Option_DefaultCameraButtonFillsTheCameraFromFormConnect()
		{
			string[] opened = null;
			using (FormOption frm = new FormOption()) {
				frm.SetData(SomeOptions());
				frm.Show();
				Ui.OnDialog<FormConnect>(f => {
					opened = Texts(f, "cmb_Camera", "cmb_FrameSize", "cmb_FrameRate");
					// Index 1 is the second camera, Cam + "2", which the labels must show
					// afterwards.
					Ui.Find<ComboBox>(f, "cmb_Camera").SelectedIndex = 1;
					Choose(f, "cmb_FrameSize", "1280x720");
					Choose(f, "cmb_FrameRate", "10");
					Ui.Find<CheckBox>(f, "chk_AudioInp").Checked = true;
					Choose(f, "cmb_AudioInp", Mic + "2");
					Choose(f, "cmb_AudioSampleRate", "44000");
					Ui.Click(f, "btn_Apply");
				});
				Ui.Click(frm, "btn_DfltCamRef");
				// FormConnect opens on the current default camera.
				Assert.Equal(new[] { Cam + "1", "320x240", "30" }, opened);
				Assert.Equal(new[] { Cam + "2", "1280x720", "10", Mic + "2", "44000" },
					Texts(frm, "lbl_CameraDevice", "lbl_FrameSize", "lbl_FrameRate", "lbl_AudioInp", "lbl_AudioSampleRate"));
				// The audio input checkbox follows FormConnect's choice as well, although
				// SomeOptions left it off.
				Assert.True(Checks(frm, "chk_AudioInp")[0]);
			}
		}

		// ---- FormHostList + FormHost (J8) ----

		[Fact]
		public void HostList_EditCommandsAndOkSaveTheListInTheIni()
		{
			using (FormMain main = NewMain())
			using (FormHostList frm = new FormHostList(main, HOST_LIST_MODE.HOST_LIST_MODE_EDIT)) {
				frm.Show();
				ListView lst = Ui.Find<ListView>(frm, "lst_Host");
				// The list is built step by step. Add alpha gives [alpha] and Add gamma gives
				// [alpha, gamma]. Insert with row 1 selected puts beta before gamma, and Edit of
				// row 0 turns alpha,8001,a into alpha,8011,A.
				FillHost("alpha", "8001", "a");
				PopMenu(frm, "popMenu_Add");
				FillHost("gamma", "8003", "c");
				PopMenu(frm, "popMenu_Add");
				SelectRows(lst, 1);
				FillHost("beta", "8002", "b");
				PopMenu(frm, "popMenu_Insert");
				SelectRows(lst, 0);
				string[] shown = new string[1];
				FillHost("alpha", "8011", "A", shown);
				PopMenu(frm, "popMenu_Edit");
				Assert.Equal("alpha,8001,a", shown[0]);
				Assert.Equal(new[] { "alpha,8011,A", "beta,8002,b", "gamma,8003,c" }, Rows(lst));

				PopMenu(frm, "popMenu_SelectAll");
				Assert.Equal(3, lst.SelectedIndices.Count);
				PopMenu(frm, "popMenu_SelectNone");
				Assert.Empty(lst.SelectedIndices);
				Ui.Click(frm, "btn_Apply");
				// A fourth key that reads as null shows that exactly three hosts were written.
				Assert.Equal(new[] { "alpha,8011,A", "beta,8002,b", "gamma,8003,c", null }, IniHosts(main, 4));
			}
			// Opened again (the ini read afresh) it shows the saved list; copied rows paste before the
			// selected one; saving a shorter list drops the old keys.
			using (FormMain main = new FormMain())
			using (FormHostList frm = new FormHostList(main, HOST_LIST_MODE.HOST_LIST_MODE_EDIT)) {
				frm.Show();
				ListView lst = Ui.Find<ListView>(frm, "lst_Host");
				Assert.Equal(new[] { "alpha,8011,A", "beta,8002,b", "gamma,8003,c" }, Rows(lst));
				// Copy rows 0 and 2 (alpha, gamma), then delete them, which leaves [beta]. Pasting
				// with beta selected gives [alpha, gamma, beta], and deleting row 1 afterwards
				// leaves [alpha, beta].
				SelectRows(lst, 0, 2);
				PopMenu(frm, "popMenu_Copy");
				PopMenu(frm, "popMenu_Delete");
				SelectRows(lst, 0);
				PopMenu(frm, "popMenu_Paste");
				Assert.Equal(new[] { "alpha,8011,A", "gamma,8003,c", "beta,8002,b" }, Rows(lst));
				SelectRows(lst, 1);
				PopMenu(frm, "popMenu_Delete");
				Ui.Click(frm, "btn_Apply");
				Assert.Equal(new[] { "alpha,8011,A", "beta,8002,b", null }, IniHosts(main, 3));
			}
		}

		[Fact]
		public void HostList_SelectModeReturnsTheChosenRow()
		{
			stRemoteDev dev = new stRemoteDev { sHostName = "beta", nPortNo = 1 };
			using (FormMain main = NewMain(TwoHosts))
			using (FormHostList frm = new FormHostList(main, HOST_LIST_MODE.HOST_LIST_MODE_SELECT)) {
				frm.SetData(dev);
				frm.Show();
				ListView lst = Ui.Find<ListView>(frm, "lst_Host");
				// Row 1, beta, is preselected even though the given port 1 matches neither row, so
				// the port does not decide this choice.
				Assert.Equal(new[] { 1 }, lst.SelectedIndices.Cast<int>());
				SelectRows(lst, 0);
				Ui.Click(frm, "btn_Apply");
				Assert.Equal(DialogResult.OK, frm.DialogResult);
				frm.GetData(ref dev);
			}
			// Both host and port come from the chosen row, 8001, not from the port passed to
			// SetData.
			Assert.Equal("alpha", dev.sHostName);
			Assert.Equal(8001, dev.nPortNo);
		}

		[Fact]
		public void HostList_SelectModeRefusesOkWithNoRow()
		{
			// Made with no FormMain and given no row selection, so OK is clicked with nothing
			// selected.
			using (FormHostList frm = new FormHostList()) {
				frm.Show();
				Assert.Equal(Resources.IDS_HOST_NOT_SELECTED, Refusal(() => Ui.Click(frm, "btn_Apply")));
				Assert.True(frm.Visible);
				Assert.NotEqual(DialogResult.OK, frm.DialogResult);
			}
		}

		/// <summary>
		/// Message names are passed as strings and looked up through ResourceManager, because
		/// attribute arguments must be constants and the Resources members are properties. A
		/// selected count of 0 selects nothing; a count of 2 selects rows 0 and 1.
		/// </summary>
		[Theory]
		[InlineData("popMenu_Insert", 0, "IDS_INSERT_LINE_NOT_SELECTED")]
		[InlineData("popMenu_Insert", 2, "IDS_SELECTED_MULTI_LINE")]
		[InlineData("popMenu_Edit", 0, "IDS_EDIT_LINE_NOT_SELECTED")]
		[InlineData("popMenu_Edit", 2, "IDS_SELECTED_MULTI_LINE")]
		public void HostList_InsertOrEditNeedsOneSelectedRow(string menu, int selected, string msg)
		{
			using (FormMain main = NewMain(TwoHosts))
			using (FormHostList frm = new FormHostList(main, HOST_LIST_MODE.HOST_LIST_MODE_EDIT)) {
				frm.Show();
				ListView lst = Ui.Find<ListView>(frm, "lst_Host");
				SelectRows(lst, Enumerable.Range(0, selected).ToArray());
				Assert.Equal(Resources.ResourceManager.GetString(msg), Refusal(() => PopMenu(frm, menu)));
				// A refused command leaves both rows unchanged.
				Assert.Equal(new[] { "alpha,8001,a", "beta,8002,b" }, Rows(lst));
			}
		}

		[Theory]
		[InlineData("abc", false)]
		[InlineData("0", false)]
		[InlineData("65536", false)]
		[InlineData("1", true)]
		[InlineData("65535", true)]
		public void Host_RefusesAPortNotANumberOrOutside1To65535(string port, bool accepted)
		{
			using (FormHost frm = new FormHost()) {
				frm.SetData(new stHosts("pc1", 8080, "n"));
				frm.Show();
				Ui.Set(frm, "txt_Port", port);
				Assert.Equal(accepted ? null : Resources.IDS_INVALID_SERVER_PORT, Refusal(() => Ui.Click(frm, "btn_Apply")));
				Assert.Equal(accepted, frm.DialogResult == DialogResult.OK);
				// When the port is refused, GetData still reports the 8080 given to SetData.
				Assert.Equal(accepted ? int.Parse(port) : 8080, frm.GetData().nPort);
			}
		}

		// ---- FormConnect (J2) ----

		[Fact]
		public void Connect_ListsDevicesAndReturnsTheCameraChoice()
		{
			stConnectOpt opt = new stConnectOpt {
				sCamName = Cam + "2", nFrameWidth = 640, nFrameHeight = 480, nFrameRate = 20, bAudioInpEnable = true,
				sAudioInpName = Mic + "2", nAudioSampeRate = 24000,
			};
			using (FormConnect frm = new FormConnect()) {
				frm.SetData(opt);
				frm.Show();
				Assert.Equal(new[] { Cam + "1", Cam + "2" }, Items(frm, "cmb_Camera"));
				Assert.Equal(new[] { "320x240", "640x480", "1280x720" }, Items(frm, "cmb_FrameSize"));
				Assert.Equal(new[] { Mic + "1", Mic + "2" }, Items(frm, "cmb_AudioInp"));
				// Range(2, 11) times 4000 lists 8000, 12000 and so on up to 48000: eleven rates in
				// steps of 4000.
				Assert.Equal(Enumerable.Range(2, 11).Select(r => (r * 4000).ToString()), Items(frm, "cmb_AudioSampleRate"));
				Assert.Equal(new[] { Cam + "2", "640x480", "20", Mic + "2", "24000" },
					Texts(frm, "cmb_Camera", "cmb_FrameSize", "cmb_FrameRate", "cmb_AudioInp", "cmb_AudioSampleRate"));

				Ui.Find<ComboBox>(frm, "cmb_Camera").SelectedIndex = 0;
				Choose(frm, "cmb_FrameSize", "1280x720");
				// For 1280x720 the rates run from 15 down to 5, the reverse of the order
				// FormVideoOption uses below.
				Assert.Equal(Enumerable.Range(5, 11).Reverse().Select(r => r.ToString()), Items(frm, "cmb_FrameRate"));
				Choose(frm, "cmb_FrameRate", "12");
				Choose(frm, "cmb_AudioInp", Mic + "1");
				Choose(frm, "cmb_AudioSampleRate", "8000");
				Ui.Click(frm, "btn_Apply");
				Assert.Equal(DialogResult.OK, frm.DialogResult);
				frm.GetData(ref opt);
			}
			// nConnectType was never set in opt, yet Apply reports the camera type.
			Assert.Equal(new object[] { CGlobal.CONNECT_TYPE_CAMERA, Cam + "1", 1280, 720, 12, true, Mic + "1", 8000 },
				new object[] { opt.nConnectType, opt.sCamName, opt.nFrameWidth, opt.nFrameHeight, opt.nFrameRate, opt.bAudioInpEnable, opt.sAudioInpName, opt.nAudioSampeRate });
		}

		[Fact]
		public void Connect_ServerModeRefusesAnEmptyHostOrANonNumericPort()
		{
			// nConnectType 1 is server mode; the empty sServerName causes the first refusal.
			stConnectOpt opt = new stConnectOpt { nConnectType = 1, sCamName = "", sAudioInpName = "", sServerName = "", nServerPort = 8080 };
			using (FormConnect frm = new FormConnect()) {
				frm.SetData(opt);
				frm.Show();
				Assert.Equal(Resources.IDS_SERVER_HOST_NAME_EMPTY, Refusal(() => Ui.Click(frm, "btn_Apply")));
				Set(frm, "txt_Host", "example", "txt_Port", "80a");
				// "80a" is not a number, so the port is refused even though a host is filled in.
				Assert.Equal(Resources.IDS_INVALID_SERVER_PORT, Refusal(() => Ui.Click(frm, "btn_Apply")));
				Assert.True(frm.Visible);
				Assert.NotEqual(DialogResult.OK, frm.DialogResult);
				Ui.Set(frm, "txt_Port", "9000");
				Ui.Click(frm, "btn_Apply");
				Assert.Equal(DialogResult.OK, frm.DialogResult);
				frm.GetData(ref opt);
			}
			Assert.Equal(new object[] { 1, "example", 9000 }, new object[] { opt.nConnectType, opt.sServerName, opt.nServerPort });
		}

		// ---- the other dialogs ----

		[Fact]
		public void ConnectRemote_ReturnsHostAndPortAndRefusesAnEmptyHostOrANonNumericPort()
		{
			stRemoteDev dev = new stRemoteDev { sHostName = "pc1", nPortNo = 9000 };
			using (FormConnectRemote frm = new FormConnectRemote()) {
				frm.SetData(dev);
				frm.Show();
				Assert.Equal(new[] { "pc1", "9000" }, Texts(frm, "txt_Host", "txt_Port"));
				Ui.Set(frm, "txt_Host", "");
				Assert.Equal(Resources.IDS_SERVER_HOST_NAME_EMPTY, Refusal(() => Ui.Click(frm, "btn_Apply")));
				Set(frm, "txt_Host", "pc2", "txt_Port", "x");
				// Each refusal leaves the dialog open, so the same form can be corrected and
				// applied.
				Assert.Equal(Resources.IDS_INVALID_SERVER_PORT, Refusal(() => Ui.Click(frm, "btn_Apply")));
				Assert.True(frm.Visible);
				Ui.Set(frm, "txt_Port", "9100");
				Ui.Click(frm, "btn_Apply");
				Assert.Equal(DialogResult.OK, frm.DialogResult);
				frm.GetData(ref dev);
			}
			Assert.Equal("pc2", dev.sHostName);
			Assert.Equal(9100, dev.nPortNo);
		}

		[Theory]
		[InlineData(eDevice.DEV_LOCAL, "radio_SourceRemote", eDevice.DEV_SERVER)]
		[InlineData(eDevice.DEV_SERVER, "radio_SourceLocal", eDevice.DEV_LOCAL)]
		public void SelectSource_ShowsTheGivenSourceAndReturnsTheChosen(eDevice given, string click, eDevice want)
		{
			using (FormSelectSource frm = new FormSelectSource()) {
				frm.SetData(given);
				frm.Show();
				Assert.Equal(new[] { given == eDevice.DEV_LOCAL, given == eDevice.DEV_SERVER },
					new[] { "radio_SourceLocal", "radio_SourceRemote" }.Select(r => Ui.Find<RadioButton>(frm, r).Checked));
				Ui.Find<RadioButton>(frm, click).Checked = true;
				Ui.Click(frm, "btn_Apply");
				Assert.Equal(DialogResult.OK, frm.DialogResult);
				Assert.Equal(want, frm.GetData());
			}
		}

		[Fact]
		public void VideoOption_ChosenSizeAndRateAreReturned()
		{
			// The first device of the video input category, opened by its moniker string, is the
			// one whose sizes the dialog lists.
			VideoCaptureDevice dev = new VideoCaptureDevice(new FilterInfoCollection(FilterCategory.VideoInputDevice)[0].MonikerString);
			stVideoOpt opt = new stVideoOpt { nFrameWidth = 640, nFrameHeight = 480, nFrameRate = 20 };
			using (FormVideoOption frm = new FormVideoOption(ref dev)) {
				frm.SetData(opt);
				frm.Show();
				// Sizes appear as "W x H" with spaces, unlike FormConnect's "WxH".
				Assert.Equal(new[] { "320 x 240", "640 x 480", "1280 x 720" }, Items(frm, "cmb_FrameSize"));
				Assert.Equal(new[] { "640 x 480", "20" }, Texts(frm, "cmb_FrameSize", "cmb_FrameRate"));
				Choose(frm, "cmb_FrameSize", "1280 x 720");
				Assert.Equal(Enumerable.Range(5, 11).Select(r => r.ToString()), Items(frm, "cmb_FrameRate"));
				Choose(frm, "cmb_FrameRate", "10");
				Ui.Click(frm, "btn_Apply");
				Assert.Equal(DialogResult.OK, frm.DialogResult);
				frm.GetData(ref opt);
			}
			// nVideoCapaIdx 2 is the position of 1280 x 720 in the size list.
			Assert.Equal(new[] { 2, 1280, 720, 10 }, new[] { opt.nVideoCapaIdx, opt.nFrameWidth, opt.nFrameHeight, opt.nFrameRate });

			// With no device the size lists stay empty; Apply keeps the given size.
			dev = null;
			using (FormVideoOption frm = new FormVideoOption(ref dev)) {
				// opt still holds 1280x720 and rate 10 from the first dialog.
				frm.SetData(opt);
				frm.Show();
				Choose(frm, "cmb_FrameRate", "12");
				Ui.Click(frm, "btn_Apply");
				Assert.Equal(DialogResult.OK, frm.DialogResult);
				frm.GetData(ref opt);
			}
			Assert.Equal(new[] { 1280, 720, 12 }, new[] { opt.nFrameWidth, opt.nFrameHeight, opt.nFrameRate });
		}

		[Fact]
		public void RingMsg_EachButtonLayoutShowsItsButtonsAndGivesTheirResults()
		{
			// Each layout's visible buttons (button1..3); a button's text names the DialogResult it gives.
			foreach (string layout in new[] { "OK", "OK Cancel", "Yes No", "Yes No Cancel", "Retry Cancel", "Abort Retry Ignore" }) {
				// Removing the spaces turns a layout into an enum name, so "Abort Retry Ignore"
				// becomes AbortRetryIgnore.
				MessageBoxButtons btn = (MessageBoxButtons)Enum.Parse(typeof(MessageBoxButtons), layout.Replace(" ", ""));
				string[] want = layout.Split(' ');
				for (int n = 0; n < want.Length; n++) {
					string[] shown = null;
					Ui.OnDialog<FormRingMsg>(f => {
						Button[] btns = new[] { "button1", "button2", "button3" }.Select(b => Ui.Find<Button>(f, b)).Where(b => b.Visible).ToArray();
						shown = btns.Select(b => b.Text).Concat(new[] { f.Text }).Concat(Texts(f, "lbl_Message")).ToArray();
						// btns holds only the visible buttons, so index n counts shown buttons,
						// not button1..3.
						btns[n].PerformClick();
					});
					DialogResult res;
					using (FormRingMsg frm = new FormRingMsg("Answer?", "Call", btn)) {
						res = frm.ShowDialog();
					}
					// shown holds the button texts, then the title "Call", then the message
					// "Answer?"; the constructor takes the message first.
					Assert.Equal(want.Concat(new[] { "Call", "Answer?" }), shown);
					// The clicked button's text parses to the DialogResult that ShowDialog
					// returned, such as Retry for the Retry button.
					Assert.Equal((DialogResult)Enum.Parse(typeof(DialogResult), want[n]), res);
				}
			}
		}
	}
}
