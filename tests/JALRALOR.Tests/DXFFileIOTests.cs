using System.IO;
using System.Linq;
using System.Text;
using JALRALOR.StaticClass;
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;
using Xunit;

namespace JALRALOR.Tests
{
    public class DXFFileIOTests
    {
        // DXF 出力: 画層 "1" の線と画層 "2" の日本語の文字を書き、読み返すと同じ図形・画層・文字になる
        [Fact]
        public void ExportWritesLinesAndJapaneseTextThatReadBack()
        {
            DxfModel model = DXFFileIO.CreateDxfModel(841, 594);
            model.Layers.Clear();
            model.Layers.Add(new DxfLayer("0"));
            model.Layers.Add(new DxfLayer("1"));
            model.Layers.Add(new DxfLayer("2"));
            model.Entities.Add(new DxfLine(new Point2D(0, 0), new Point2D(841, 0)) { Layer = new DxfLayer("1") });
            model.Entities.Add(new DxfLine(new Point2D(0, 0), new Point2D(0, 594)) { Layer = new DxfLayer("1") });
            DxfText text = new DxfText("照度範囲 ﾗﾝﾌﾟ", new Point3D(10, 20, 0), 1.0) { Style = model.DefaultTextStyle, Layer = new DxfLayer("2") };
            text.WidthFactor *= 1.4;
            model.Entities.Add(text);

            string strPath = Path.Combine(TestSetup.NewDir(), "out.dxf");
            Assert.True(DXFFileIO.Export(strPath, model));
            Assert.Contains("ANSI_932", File.ReadAllText(strPath));

            DxfModel read = DxfReader.Read(strPath);
            Assert.Equal(DrawingCodePage.Windows932, read.Header.DrawingCodePage);
            Assert.Equal(new[] { "0", "1", "2" }, read.Layers.Select(l => l.Name));
            Assert.Contains(read.LineTypes, lt => lt.Name == "DASHDOT" && lt.Elements.SequenceEqual(new[] { 0.5, -0.25, 0, -0.25 }));
            Assert.Equal(("extfont2.shx", "txt.shx"), (read.DefaultTextStyle.BigFontFilename, read.DefaultTextStyle.FontFilename));
            Assert.Equal(new[] { "LINE:1", "LINE:1", "TEXT:2" }, read.Entities.Select(e => e.EntityType + ":" + e.Layer.Name));
            DxfLine line = (DxfLine)read.Entities[1];
            Assert.Equal((0.0, 594.0), (line.End.X, line.End.Y));
            DxfText readText = (DxfText)read.Entities[2];
            Assert.Equal(("照度範囲 ﾗﾝﾌﾟ", 10.0, 20.0, 1.4), (readText.Text, readText.Position.X, readText.Position.Y, readText.WidthFactor));

            // 書けない場所は false
            Assert.False(DXFFileIO.Export(Path.Combine(strPath, "x.dxf"), model));
        }

        // 部品図の読込と表示前の処理: 文字と挿入、SPEC_BLOCK を消し、画層は色 7、図形は ByLayer にする
        [Fact]
        public void ReadsPartDrawingAndRemovesTextAndInsertsAndSetsColours()
        {
            string strPath = Path.Combine(TestSetup.NewDir(), "part.dxf");
            File.WriteAllText(strPath, string.Join("\n",
                "0", "SECTION", "2", "HEADER", "9", "$ACADVER", "1", "AC1015", "0", "ENDSEC",
                "0", "SECTION", "2", "TABLES", "0", "TABLE", "2", "LAYER",
                "0", "LAYER", "2", "OUT", "70", "0", "62", "3", "0", "ENDTAB", "0", "ENDSEC",
                "0", "SECTION", "2", "BLOCKS",
                "0", "BLOCK", "2", "SPEC_BLOCK", "10", "0", "20", "0", "0", "TEXT", "8", "0", "1", "X", "0", "ENDBLK",
                "0", "BLOCK", "2", "KEEP", "10", "0", "20", "0", "0", "ENDBLK", "0", "ENDSEC",
                "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "OUT", "62", "1", "10", "0", "20", "0", "11", "40", "21", "10",
                "0", "TEXT", "8", "OUT", "10", "1", "20", "1", "40", "2", "1", "PNO",
                "0", "ARC", "8", "OUT", "10", "20", "20", "5", "40", "5", "50", "0", "51", "180",
                "0", "INSERT", "8", "OUT", "66", "1", "2", "SPEC_BLOCK", "10", "0", "20", "0",
                "0", "ATTRIB", "8", "OUT", "1", "A", "2", "TAG", "0", "SEQEND",
                "0", "LWPOLYLINE", "8", "0", "62", "5", "90", "2", "70", "0", "10", "0", "20", "0", "10", "0", "20", "-3",
                "0", "MTEXT", "8", "OUT", "1", "note",
                "0", "ENDSEC", "0", "EOF", ""));

            DxfModel model = DXFFileIO.DXFFileRead(strPath);
            Assert.Equal(new[] { "LINE", "TEXT", "ARC", "INSERT", "LWPOLYLINE", "MTEXT" }, model.Entities.Select(e => e.EntityType));

            DXFFileIO.RemoveTextData(ref model);
            DXFFileIO.ChangeEntityColor(ref model);
            Assert.Equal(new[] { "LINE", "ARC", "LWPOLYLINE", "MTEXT" }, model.Entities.Select(e => e.EntityType));
            Assert.Equal(new[] { "KEEP" }, model.Blocks.Select(b => b.Name));
            Assert.All(model.Layers, l => Assert.Equal(7, l.Color.ColorIndex));
            Assert.All(model.Entities, e => Assert.True(e.Color == EntityColors.ByLayer));
        }

        // DXF でないファイルと無いファイルは null（ログに書いて読込失敗）
        [Fact]
        public void ReadOfNonDxfOrMissingFileGivesNull()
        {
            string strDir = TestSetup.NewDir();
            string strPath = Path.Combine(strDir, "text.dxf");
            File.WriteAllText(strPath, "これは DXF ではありません\n", Encoding.UTF8);
            Assert.Null(DXFFileIO.DXFFileRead(strPath));
            Assert.Null(DXFFileIO.DXFFileRead(Path.Combine(strDir, "none.dxf")));
        }

        // DXF フォルダの検索: 語で始まる .dxf の名前だけ。該当なしは失敗
        [Fact]
        public void CandidatesAreDxfFilesStartingWithTheWord()
        {
            string strDir = TestSetup.NewDir();
            foreach (string strName in new[] { "ABC-1.dxf", "ABC.dxf", "ABD-1.dxf", "ABC-2.txt", "XABC.dxf" })
            {
                File.WriteAllText(Path.Combine(strDir, strName), "");
            }

            Assert.Equal(new[] { "ABC-1.dxf", "ABC.dxf" }, DXFFileIO.GetDXFFileCandidate(strDir, "ABC", out bool bResult).OrderBy(s => s));
            Assert.True(bResult);
            Assert.Empty(DXFFileIO.GetDXFFileCandidate(strDir, "ZZZ", out bResult));
            Assert.False(bResult);
        }
    }
}
