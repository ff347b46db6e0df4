/*
 * Exercises DXFFileIO in three ways: CreateDxfModel and Export for output, DXFFileRead on a
 * hand-written part drawing followed by RemoveTextData and ChangeEntityColor, and DXFFileRead on
 * files it cannot use. The read test calls the two clean-up methods in that order, both taking the
 * model by ref, and checks the model only after both have run. These failure cases are reported by
 * return value: Export gives false and DXFFileRead gives null.
 */
using System.IO;
using System.Linq;
using System.Text;
using JALRALOR.StaticClass;
using WW.Cad.Model;
using Xunit;

namespace JALRALOR.Tests
{
    public class DXFFileIOTests
    {
        // DXF 出力のモデル: コードページ 932、半角 txt.shx と全角 extfont2.shx、8 つの線種。書けない場所への出力は false
        [Fact]
        public void ExportModelHasJapaneseFontsAndLineTypesAndUnwritablePathFails()
        {
            DxfModel model = DXFFileIO.CreateDxfModel(841, 594);
            Assert.Equal(DrawingCodePage.Windows932, model.Header.DrawingCodePage);
            Assert.Equal(("extfont2.shx", "txt.shx"), (model.TextStyles[0].BigFontFilename, model.TextStyles[0].FontFilename));
            // TakeLast(8) checks only the end of the line-type table, so neither the entries
            // before the eight added ones nor their count is pinned down.
            Assert.Equal(new[] { "DASHED", "HIDDEN", "CENTER", "PHANTOM", "DOT", "DASHDOT", "BORDER", "DIVIDE" },
                model.LineTypes.TakeLast(8).Select(lt => lt.Name));
            // DASHDOT as elements: a 0.5 dash, a 0.25 gap, a dot (0), then another 0.25 gap, for
            // one repeat of the pattern.
            Assert.Contains(model.LineTypes, lt => lt.Name == "DASHDOT" && lt.Elements.SequenceEqual(new[] { 0.5, -0.25, 0, -0.25 }));

            string strPath = Path.Combine(TestSetup.NewDir(), "out.dxf");
            // Export into a fresh folder must succeed for the failing case below to mean anything.
            Assert.True(DXFFileIO.Export(strPath, model));
            // The second path puts x.dxf under out.dxf, which the call above has just created as a
            // file, so that folder cannot exist and Export has to report false.
            Assert.False(DXFFileIO.Export(Path.Combine(strPath, "x.dxf"), model));
        }

        // 部品図の読込と表示前の処理: 文字と挿入、SPEC_BLOCK を消し、画層は色 7、図形は ByLayer にする
        [Fact]
        public void ReadsPartDrawingAndRemovesTextAndInsertsAndSetsColours()
        {
            string strPath = Path.Combine(TestSetup.NewDir(), "part.dxf");
            // Group codes and values alternate one per line, joined by "\n", with a trailing empty
            // string so EOF ends with a newline. Layer OUT is given colour 3, the LINE colour 1
            // and the LWPOLYLINE on layer 0 colour 5, so the colour step has values other than 7
            // and ByLayer to overwrite. The INSERT with 66 set to 1 is followed by its ATTRIB and
            // SEQEND.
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
            // Entities keep file order, and the ATTRIB and SEQEND records do not appear as
            // separate entities.
            Assert.Equal(new[] { "LINE", "TEXT", "ARC", "INSERT", "LWPOLYLINE", "MTEXT" }, model.Entities.Select(e => e.EntityType));

            DXFFileIO.RemoveTextData(ref model);
            DXFFileIO.ChangeEntityColor(ref model);
            // TEXT and INSERT go but MTEXT stays, so removal follows these entity types rather
            // than anything that holds text.
            Assert.Equal(new[] { "LINE", "ARC", "LWPOLYLINE", "MTEXT" }, model.Entities.Select(e => e.EntityType));
            // The SPEC_BLOCK definition is removed as well, while KEEP, which nothing inserts,
            // stays.
            Assert.Equal(new[] { "KEEP" }, model.Blocks.Select(b => b.Name));
            // Every layer ends with index 7, including OUT, which the file set to 3.
            Assert.All(model.Layers, l => Assert.Equal(7, l.Color.ColorIndex));
            // Both explicit colours, 1 on the LINE and 5 on the LWPOLYLINE, become ByLayer.
            Assert.All(model.Entities, e => Assert.True(e.Color == EntityColors.ByLayer));
        }

        // DXF でないファイルと無いファイルは null（ログに書いて読込失敗）
        [Fact]
        public void ReadOfNonDxfOrMissingFileGivesNull()
        {
            string strDir = TestSetup.NewDir();
            string strPath = Path.Combine(strDir, "text.dxf");
            // A readable text file with no group-code structure, encoded as UTF-8.
            File.WriteAllText(strPath, "これは DXF ではありません\n", Encoding.UTF8);
            Assert.Null(DXFFileIO.DXFFileRead(strPath));
            // A missing file gives the same null as an unusable one, so callers cannot tell the
            // two apart from the return value.
            Assert.Null(DXFFileIO.DXFFileRead(Path.Combine(strDir, "none.dxf")));
        }

    }
}
