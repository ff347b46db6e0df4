/*
 * Prepares the test run: the module initializer runs before any test, and the helpers give each
 * test its own folder under one random run folder and write files the way the program names and
 * encodes them.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace JALRALOR.Tests
{
    // テスト共通の準備と補助
    internal static class TestSetup
    {
        // プログラム本体は .NET Framework 上で Shift-JIS を使う。net10.0 ではコードページを登録する。
        [ModuleInitializer]
        internal static void Init()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // Utility.ErrorLogger の書き出し先（LocalApplicationData）をホームの外へ向ける
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", NewDir());
        }

        // 作業用フォルダを作る（"\\" つなぎの名前のファイルもこの実行のフォルダの中にできる）
        private static readonly string strRunDir = Path.Combine(Path.GetTempPath(), "jalralor-tests-" + Path.GetRandomFileName());

        internal static string NewDir()
        {
            string dir = Path.Combine(strRunDir, Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        // 本体のコードは "\\" でパスをつなぐ。Linux ではその名前のファイルを作る。
        internal static string WinPath(string dir, string name)
        {
            // On Linux the backslash is an ordinary character, so for dir .../run/r1 and name
            // n.csv this makes the file .../run/r1\n.csv beside r1, the same string the program
            // builds from that folder.
            return dir + "\\" + name;
        }

        // 本体と同じ Shift-JIS で行を書く
        internal static void WriteSjis(string path, params string[] lines)
        {
            File.WriteAllLines(path, lines, Encoding.GetEncoding("shift_jis"));
        }
    }
}
