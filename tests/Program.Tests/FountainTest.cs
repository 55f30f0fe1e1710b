/*
 * Loads the Program assembly by name and starts its non-public static _Main once, on a background
 * thread, from the static constructor. The tests then poll its static Primitive fields through
 * reflection, using SpinWait.SpinUntil for up to two minutes. Console output goes to
 * TextWriter.Null first, so the program's text writes are dropped. Both facts share that single
 * run, so the second one may see the program well past its start.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Xunit;

// Runs the program's _Main once, as the start runs it, and watches its fields.
public class FountainTest {
    /// <summary>
    /// Fields are read from this type with non-public static binding, so the program's state is
    /// observed directly rather than through its window.
    /// </summary>
    static readonly Type program = Assembly.Load("Program").GetType("_SmallBasicProgram");
    static readonly TimeSpan limit = TimeSpan.FromMinutes(2);

    /// <summary>
    /// A static constructor runs once, before the first test touches the class, so _Main starts
    /// only once however many facts run.
    /// </summary>
    static FountainTest() {
        Console.SetOut(TextWriter.Null);
        var main = program.GetMethod("_Main", BindingFlags.NonPublic | BindingFlags.Static);
        new Thread(() => main.Invoke(null, null)) { IsBackground = true }.Start();
    }

    static Primitive Field(string name) {
        return (Primitive)program.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    /// <summary>
    /// tan holds one array per particle, and this reads tan[index][field] as text. A missing entry
    /// gives the default Primitive, whose text is "".
    /// </summary>
    static string Particle(Primitive tan, int index, int field) {
        return Primitive.GetArrayValue(Primitive.GetArrayValue(tan, index), field).ToString();
    }

    [Fact]
    public void ParticlesBurstFromTheCentreWhileTheClockRuns() {
        // Field("seconds") >= 1 gives a Primitive of "True" or "False", so ConvertToBoolean is
        // what turns it into a bool for the spin.
        Assert.True(SpinWait.SpinUntil(() => Primitive.ConvertToBoolean(Field("seconds") >= 1), limit), "the clock did not reach 1:0");
        Assert.Equal("51", Field("last").ToString());
        var tan = Field("tan");
        // Indexes 0 to 50 cover the 51 entries that last reports. Passing only needs one particle
        // whose field 0 is not 427 or whose field 1 is not 240.
        Assert.Contains(Enumerable.Range(0, 51), i => Particle(tan, i, 0) != "427" || Particle(tan, i, 1) != "240");
        var speed = Field("speed");
        // Each comparison is turned into a bool separately, so speed must lie in the range from
        // just above 0 up to 2.
        Assert.True(Primitive.ConvertToBoolean(speed > 0) && Primitive.ConvertToBoolean(speed <= 2), "speed " + speed.ToString());
    }

    [Fact]
    public void ParticlesThatLeaveComeBackAtThePointer() {
        Assert.True(SpinWait.SpinUntil(() => Field("last").ToString() == "51", limit), "no frame was drawn");
        // At (1, 1) in the window, particles moving left or up leave at once and come back there every round.
        var pointer = new Point(int.Parse(GraphicsWindow.Left.ToString()) + 1, int.Parse(GraphicsWindow.Top.ToString()) + 1);
        // The pointer is moved on the first open form's thread, the same thread that
        // GraphicsWindow.Pointer reads it on.
        Application.OpenForms[0].Invoke((Action)(() => Cursor.Position = pointer));
        Assert.True(SpinWait.SpinUntil(() => {
            var tan = Field("tan");
            // Fields 0 and 1 must both read "1", the offset of the pointer from Left and Top that
            // was set above.
            return Enumerable.Range(0, 51).Any(i => Particle(tan, i, 0) == "1" && Particle(tan, i, 1) == "1");
        }, limit), "no particle came back at the pointer");
        // Each comes back with a new colour of six digits 1 to F.
        Assert.True(SpinWait.SpinUntil(() => Regex.IsMatch(Field("c").ToString(), "^#(?=.*[1-9])[1-9A-F]{6}$"), limit), "colour " + Field("c").ToString());
    }
}
