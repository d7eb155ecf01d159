/*
 * Checks the window's language handling in three ways: a full start through Program.Main under a
 * Chinese locale, switching languages from the context menu, and switching while a background
 * reading round is running. Texts samples five strings: the connect button, the state label, the
 * ID button, and the graph pane's first curve label and title. This lets each language's state be
 * compared as one array.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Xunit;

namespace MELTEVEX.Tests
{
    public class StartAndLanguageTests
    {
        /// <summary>
        /// Program.Main runs once a process: its mutex stays taken within the process, so a second
        /// run would show the one-instance warning. The English start is the constructor's, in the
        /// language test.
        /// </summary>
        [Fact]
        public void StartOpensTheMainWindowInChineseOnAChineseSystem()
        {
            // The locale is set before RunProgram so the start picks the zh-CHS UI culture.
            FormHelpers.SetLocale("zh_CN.UTF-8");
            FormHelpers.RunProgram(form =>
            {
                Assert.StartsWith("Teldedor 光纤激光器 客户版: SC022SC002-V", form.Text);
                Assert.Equal("zh-CHS", CultureInfo.CurrentUICulture.Name);
                TabControl tabs = FormHelpers.Get<TabControl>(form, "tabControl1");
                Assert.Equal(new[] { "监控", "设置", "日志" }, new[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text, tabs.TabPages[2].Text });
                Assert.Equal("连接", FormHelpers.Get<Button>(form, "btn_Connect").Text);
                Assert.Equal("编辑", FormHelpers.Get<Button>(form, "btn_Set_ID").Text);
                // The password group must sit on the second tab page.
                Assert.True(FormHelpers.Get<Control>(form, "gb_PassWordInfor").Parent == tabs.TabPages[1]);
                // After start, the graph pane holds five curves.
                Assert.Equal(5, FormHelpers.Get<ZedGraph.GraphPane>(form, "myPane").CurveList.Count);
            });
        }

        [Fact]
        public void TheContextMenuSwitchesTheLanguageBothWaysAndBack()
        {
            using (TeldedorFiberLaser200W form = FormHelpers.NewEnglishForm())
            {
                Assert.StartsWith("Teldedor Fiber Laser APP Customer Edition", form.Text);
                ToolStripMenuItem chinese = FormHelpers.Get<ToolStripMenuItem>(form, "chineseToolStripMenuItem");
                Button apply = FormHelpers.Get<Button>(form, "btn_Set_ID");
                // Setting Apply first shows that the switch translates the button's current state:
                // the Chinese text comes out as the apply wording, not the edit wording shown at
                // start.
                apply.Text = "Apply";
                string[] english = Texts(form);
                Assert.Equal(new[] { "Connect", "Disconnected", "Apply", "Temperature 1", "Temperature & Current Monitor" }, english);

                chinese.PerformClick();
                string[] chineseTexts = Texts(form);
                Assert.Equal(new[] { "连接", "未连接", "应用", "温度1", "温度与电流监控" }, chineseTexts);
                Assert.True(chinese.Checked);
                Assert.Equal("zh-CHS", CultureInfo.CurrentUICulture.Name);
                // Running the update again in the same language must leave every text unchanged.
                FormHelpers.Call(form, "UpDataMainFormUILanguage");
                Assert.Equal(chineseTexts, Texts(form));

                FormHelpers.Get<ToolStripMenuItem>(form, "englishToolStripMenuItem").PerformClick();
                Assert.Equal(english, Texts(form));
                Assert.Equal("en-US", CultureInfo.CurrentUICulture.Name);
                FormHelpers.Call(form, "UpDataMainFormUILanguage");
                Assert.Equal(english, Texts(form));
                // A second switch to Chinese gives the same texts as the first.
                chinese.PerformClick();
                Assert.Equal(chineseTexts, Texts(form));
            }
        }

        [Fact]
        public void ASwitchWhileReadingsRunLeavesTheWholeWindowInTheChosenLanguage()
        {
            using (Controller controller = new Controller())
            using (TeldedorFiberLaser200W form = FormHelpers.Connect(controller))
            {
                BackgroundWorker worker = FormHelpers.Get<BackgroundWorker>(form, "BackgroundWorkerUpdate");
                FormHelpers.PumpUntil(() => FormHelpers.Get<Label>(form, "lb_P5V_Value").Text == "5 V" && !worker.IsBusy);
                // Ticking by hand starts a reading round, confirmed by IsBusy, so the language
                // switch below lands in the middle of that round.
                FormHelpers.Call(form, "timer2_updateInfor_Tick", null, System.EventArgs.Empty);
                Assert.True(worker.IsBusy);
                FormHelpers.Get<ToolStripMenuItem>(form, "chineseToolStripMenuItem").PerformClick();
                // Waits until the languageChanged flag is cleared and the worker is idle, meaning
                // the round has ended and the switch has been applied.
                FormHelpers.PumpUntil(() => !FormHelpers.Get<bool>(form, "languageChanged") && !worker.IsBusy);

                Assert.StartsWith("Teldedor 光纤激光器 客户版", form.Text);
                // Once connected, the first two texts read disconnect and connected in Chinese,
                // and btn_Set_ID shows the edit wording.
                Assert.Equal(new[] { "断开", "已连接", "编辑", "温度1", "温度与电流监控" }, Texts(form));
                Assert.Equal("本地", FormHelpers.Get<Label>(form, "label_Remote_Sta").Text);
            }
        }

        /// <summary>
        /// The expected arrays in the tests list these five strings in the same order, so this
        /// order must be kept.
        /// </summary>
        private static string[] Texts(Form form)
        {
            ZedGraph.GraphPane pane = FormHelpers.Get<ZedGraph.GraphPane>(form, "myPane");
            return new[] { FormHelpers.Get<Button>(form, "btn_Connect").Text, FormHelpers.Get<Label>(form, "lb_Connect_State").Text,
                FormHelpers.Get<Button>(form, "btn_Set_ID").Text, pane.CurveList[0].Label.Text, pane.Title.Text };
        }
    }
}
