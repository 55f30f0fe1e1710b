/// <summary>
/// Animates a swarm of colored dots in an 854 by 480 graphics window and writes a running tick
/// counter to the text window. The table tan has one row per dot. Fields 0 and 1 of a row are x and
/// y, fields 2 and 3 are per-step velocities, and field 4 is a color string. _Main fills the rows
/// at the window centre, then runs an endless loop that advances one step every fps passes, redraws
/// every drawdelay steps, and moves each dot by its velocity times a pulsing speed. A dot that
/// leaves the window is respawned at the mouse with a new velocity and a color from
/// PickRandomColor. SetTan and GetTan address the row named by the shared global i, so every caller
/// must set i first.
/// </summary>
internal sealed class _SmallBasicProgram {
    /// <summary>
    /// Number of outer-loop passes that make up one simulation step; with no sleep anywhere, step
    /// length depends only on how fast the loop runs.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive fps;
    /// <summary>
    /// Counts passes toward fps; it is reset to 0 on reaching fps, so at the loop test it stays
    /// between 0 and fps - 1.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive fpstick;
    /// <summary>
    /// Number of simulation steps between redraws, so with 2 the dots are drawn on every second
    /// step.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive drawdelay;
    /// <summary>
    /// Counts steps toward drawdelay and is reset to 0 when a redraw happens.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive deley;
    static Microsoft.SmallBasic.Library.Primitive _true;
    static Microsoft.SmallBasic.Library.Primitive _false;
    /// <summary>
    /// Step counter shown after the colon on screen; it wraps to 0 at 60 and each wrap adds one to
    /// seconds.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive miliseconds;
    static Microsoft.SmallBasic.Library.Primitive seconds;
    /// <summary>
    /// Multiplier applied to every velocity. It is set to 2 on each pulse and then shrinks by a
    /// fifteenth each step.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive speed;
    /// <summary>
    /// Counts steps from 0 to 14 between speed pulses, so a pulse fires once every 15 steps.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive pulsetick;
    /// <summary>
    /// Half-width of the velocity range. A component is -randomspeed plus a random number from 1 to
    /// 2 * randomspeed, giving -19 to 20 for the value 20.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive randomspeed;
    /// <summary>
    /// Row cursor shared by _Main, SetTan and GetTan; changing it between a GetTan and a SetTan
    /// would touch a different dot.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive i;
    /// <summary>
    /// Two-level array: the outer index is the dot number i and the inner index is the field number
    /// 0 to 4.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive tan;
    static Microsoft.SmallBasic.Library.Primitive r;
    static Microsoft.SmallBasic.Library.Primitive c;
    static Microsoft.SmallBasic.Library.Primitive digitindex;
    static Microsoft.SmallBasic.Library.Primitive digit;
    /// <summary>
    /// Hex digits for the color built by PickRandomColor, kept in fields so that c can be read
    /// after the call.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive ca;
    /// <summary>
    /// Highest dot index, computed as item count minus one, so the loops from 0 to last visit every
    /// row.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive last;
    static Microsoft.SmallBasic.Library.Primitive size;

    public _SmallBasicProgram() {
    }

    static void Main() {
        _Main();
    }

    /// <summary>
    /// Writes tan[i][field] = value without losing the row's other fields: it reads row i, sets the
    /// one field on that copy, and stores the row back at i. For example, with i = 3 and field 2
    /// only dot 3's x velocity changes.
    /// </summary>
    static void SetTan(Microsoft.SmallBasic.Library.Primitive field, Microsoft.SmallBasic.Library.Primitive value) {
        tan = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(value, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(tan, i), field), tan, i);
    }

    /// <summary>
    /// Reads tan[i][field] for the current i by two nested lookups: first the row, then the field.
    /// </summary>
    static Microsoft.SmallBasic.Library.Primitive GetTan(Microsoft.SmallBasic.Library.Primitive field) {
        return Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(tan, i), field);
    }

    /// <summary>
    /// Builds a random "#RRGGBB" string into c. Each position draws a number from 1 to 15, keeps it
    /// as a digit for values up to 9, and swaps in a letter A to F for 10 to 15. The six digits at
    /// indices 0 to 5 are then joined after "#".
    /// </summary>
    static void PickRandomColor() {
        digitindex = ((Microsoft.SmallBasic.Library.Primitive)0);
        while (true) {
            if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(digitindex <= ((Microsoft.SmallBasic.Library.Primitive)6))) {
                break;
            }
            // Small Basic's GetRandomNumber returns an integer from 1 to its argument inclusive,
            // here 1 to 15.
            digit = Microsoft.SmallBasic.Library.Math.GetRandomNumber(((Microsoft.SmallBasic.Library.Primitive)15));
            ca = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(digit, ca, digitindex);
            // Only one of these six tests can match a given draw; each replaces the number stored
            // just above with its hex letter. For example, 12 becomes "C".
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(digit == ((Microsoft.SmallBasic.Library.Primitive)10))) {
                ca = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(((Microsoft.SmallBasic.Library.Primitive)"A"), ca, digitindex);
            }
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(digit == ((Microsoft.SmallBasic.Library.Primitive)11))) {
                ca = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(((Microsoft.SmallBasic.Library.Primitive)"B"), ca, digitindex);
            }
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(digit == ((Microsoft.SmallBasic.Library.Primitive)12))) {
                ca = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(((Microsoft.SmallBasic.Library.Primitive)"C"), ca, digitindex);
            }
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(digit == ((Microsoft.SmallBasic.Library.Primitive)13))) {
                ca = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(((Microsoft.SmallBasic.Library.Primitive)"D"), ca, digitindex);
            }
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(digit == ((Microsoft.SmallBasic.Library.Primitive)14))) {
                ca = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(((Microsoft.SmallBasic.Library.Primitive)"E"), ca, digitindex);
            }
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(digit == ((Microsoft.SmallBasic.Library.Primitive)15))) {
                ca = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(((Microsoft.SmallBasic.Library.Primitive)"F"), ca, digitindex);
            }
            digitindex = digitindex + ((Microsoft.SmallBasic.Library.Primitive)1);
        }
        // The string "#" at the front turns every + in the chain into text concatenation, so
        // digits such as 3 and 4 give "34" and are not summed.
        c = ((Microsoft.SmallBasic.Library.Primitive)"#")
            + Microsoft.SmallBasic.Library.Primitive.GetArrayValue(ca, ((Microsoft.SmallBasic.Library.Primitive)0)) + ((Microsoft.SmallBasic.Library.Primitive)"")
            + Microsoft.SmallBasic.Library.Primitive.GetArrayValue(ca, ((Microsoft.SmallBasic.Library.Primitive)1)) + ((Microsoft.SmallBasic.Library.Primitive)"")
            + Microsoft.SmallBasic.Library.Primitive.GetArrayValue(ca, ((Microsoft.SmallBasic.Library.Primitive)2)) + ((Microsoft.SmallBasic.Library.Primitive)"")
            + Microsoft.SmallBasic.Library.Primitive.GetArrayValue(ca, ((Microsoft.SmallBasic.Library.Primitive)3)) + ((Microsoft.SmallBasic.Library.Primitive)"")
            + Microsoft.SmallBasic.Library.Primitive.GetArrayValue(ca, ((Microsoft.SmallBasic.Library.Primitive)4)) + ((Microsoft.SmallBasic.Library.Primitive)"")
            + Microsoft.SmallBasic.Library.Primitive.GetArrayValue(ca, ((Microsoft.SmallBasic.Library.Primitive)5));
    }

    /// <summary>
    /// Opens the Small Basic runtime, sizes the window and sets the text font, then seeds the dots
    /// and enters the animation loop.
    /// </summary>
    internal static void _Main() {
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
        fps = ((Microsoft.SmallBasic.Library.Primitive)30);
        fpstick = ((Microsoft.SmallBasic.Library.Primitive)0);
        drawdelay = ((Microsoft.SmallBasic.Library.Primitive)2);
        deley = ((Microsoft.SmallBasic.Library.Primitive)0);
        _true = ((Microsoft.SmallBasic.Library.Primitive)"true");
        _false = ((Microsoft.SmallBasic.Library.Primitive)"false");
        Microsoft.SmallBasic.Library.GraphicsWindow.Width = ((Microsoft.SmallBasic.Library.Primitive)854);
        Microsoft.SmallBasic.Library.GraphicsWindow.Height = ((Microsoft.SmallBasic.Library.Primitive)480);
        Microsoft.SmallBasic.Library.GraphicsWindow.FontName = ((Microsoft.SmallBasic.Library.Primitive)"맑은 고딕");
        Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = ((Microsoft.SmallBasic.Library.Primitive)16);
        Microsoft.SmallBasic.Library.GraphicsWindow.FontBold = _false;
        miliseconds = ((Microsoft.SmallBasic.Library.Primitive)0);
        seconds = ((Microsoft.SmallBasic.Library.Primitive)0);
        speed = ((Microsoft.SmallBasic.Library.Primitive)1);
        pulsetick = ((Microsoft.SmallBasic.Library.Primitive)0);
        randomspeed = ((Microsoft.SmallBasic.Library.Primitive)20);
        i = ((Microsoft.SmallBasic.Library.Primitive)0);
        // Seeds rows 0 through 50 at (427, 240), the centre of the 854 by 480 window, each with
        // its own random velocity.
        while (true) {
            if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i <= ((Microsoft.SmallBasic.Library.Primitive)50))) {
                break;
            }
            SetTan(((Microsoft.SmallBasic.Library.Primitive)0), ((Microsoft.SmallBasic.Library.Primitive)427));
            SetTan(((Microsoft.SmallBasic.Library.Primitive)1), ((Microsoft.SmallBasic.Library.Primitive)240));
            SetTan(((Microsoft.SmallBasic.Library.Primitive)2), (-randomspeed) + Microsoft.SmallBasic.Library.Math.GetRandomNumber(randomspeed * ((Microsoft.SmallBasic.Library.Primitive)2)));
            SetTan(((Microsoft.SmallBasic.Library.Primitive)3), (-randomspeed) + Microsoft.SmallBasic.Library.Math.GetRandomNumber(randomspeed * ((Microsoft.SmallBasic.Library.Primitive)2)));
            // r runs from 1 to 5, so exactly one of the five fixed colors below is always
            // assigned.
            r = Microsoft.SmallBasic.Library.Math.GetRandomNumber(((Microsoft.SmallBasic.Library.Primitive)5));
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(r == ((Microsoft.SmallBasic.Library.Primitive)1))) {
                SetTan(((Microsoft.SmallBasic.Library.Primitive)4), ((Microsoft.SmallBasic.Library.Primitive)"#0099FF"));
            }
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(r == ((Microsoft.SmallBasic.Library.Primitive)2))) {
                SetTan(((Microsoft.SmallBasic.Library.Primitive)4), ((Microsoft.SmallBasic.Library.Primitive)"#FB642B"));
            }
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(r == ((Microsoft.SmallBasic.Library.Primitive)3))) {
                SetTan(((Microsoft.SmallBasic.Library.Primitive)4), ((Microsoft.SmallBasic.Library.Primitive)"#8FEF61"));
            }
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(r == ((Microsoft.SmallBasic.Library.Primitive)4))) {
                SetTan(((Microsoft.SmallBasic.Library.Primitive)4), ((Microsoft.SmallBasic.Library.Primitive)"#BE73F7"));
            }
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(r == ((Microsoft.SmallBasic.Library.Primitive)5))) {
                SetTan(((Microsoft.SmallBasic.Library.Primitive)4), ((Microsoft.SmallBasic.Library.Primitive)"#F376C5"));
            }
            i = i + ((Microsoft.SmallBasic.Library.Primitive)1);
        }
        // Starting value of c, which PickRandomColor overwrites on the next line.
        c = ((Microsoft.SmallBasic.Library.Primitive)"#000000");

        // The call runs with i already at 51 after the seeding loop, so this color goes into row
        // 51.
        PickRandomColor();
        SetTan(((Microsoft.SmallBasic.Library.Primitive)4), c);
        i = i + ((Microsoft.SmallBasic.Library.Primitive)1);

        // Main loop. fpstick is reset to 0 whenever it reaches fps, so the test fpstick < fps
        // stays true and the loop keeps running.
        while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(fpstick < fps)) {
            fpstick = fpstick + ((Microsoft.SmallBasic.Library.Primitive)1);
            // The text window is cleared and rewritten on every pass, showing fps and the current
            // fpstick, e.g. "30/17".
            Microsoft.SmallBasic.Library.TextWindow.Clear();
            Microsoft.SmallBasic.Library.TextWindow.WriteLine(((Microsoft.SmallBasic.Library.Primitive)"DEBUG CONSOLE"));
            Microsoft.SmallBasic.Library.TextWindow.WriteLine(((Microsoft.SmallBasic.Library.Primitive)""));
            Microsoft.SmallBasic.Library.TextWindow.WriteLine(((Microsoft.SmallBasic.Library.Primitive)"딜레이 / 갱신 대기 시간"));
            Microsoft.SmallBasic.Library.TextWindow.WriteLine((fps) + (((Microsoft.SmallBasic.Library.Primitive)"/") + (fpstick)));
            // Everything inside this block is one simulation step, run once every fps passes.
            if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(fpstick >= fps)) {
                fpstick = ((Microsoft.SmallBasic.Library.Primitive)0);
                deley = deley + ((Microsoft.SmallBasic.Library.Primitive)1);
                // Redraw happens only every drawdelay steps: the window is cleared, four
                // 16-pixel-spaced text lines are drawn, then every dot is drawn.
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(deley >= drawdelay)) {
                    deley = ((Microsoft.SmallBasic.Library.Primitive)0);
                    // Counted before drawing so the object count on screen matches the rows drawn;
                    // 52 rows give last = 51.
                    last = Microsoft.SmallBasic.Library.Array.GetItemCount(tan) - ((Microsoft.SmallBasic.Library.Primitive)1);
                    Microsoft.SmallBasic.Library.GraphicsWindow.Clear();
                    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText(((Microsoft.SmallBasic.Library.Primitive)0), ((Microsoft.SmallBasic.Library.Primitive)0), Microsoft.SmallBasic.Library.GraphicsWindow.Width, ((Microsoft.SmallBasic.Library.Primitive)"Source by Telrelix"));
                    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText(((Microsoft.SmallBasic.Library.Primitive)0), ((Microsoft.SmallBasic.Library.Primitive)16), Microsoft.SmallBasic.Library.GraphicsWindow.Width, (seconds) + ((Microsoft.SmallBasic.Library.Primitive)":") + (miliseconds));
                    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText(((Microsoft.SmallBasic.Library.Primitive)0), ((Microsoft.SmallBasic.Library.Primitive)32), Microsoft.SmallBasic.Library.GraphicsWindow.Width, ((Microsoft.SmallBasic.Library.Primitive)"객체 수 : ") + (last));
                    Microsoft.SmallBasic.Library.GraphicsWindow.DrawBoundText(((Microsoft.SmallBasic.Library.Primitive)0), ((Microsoft.SmallBasic.Library.Primitive)48), Microsoft.SmallBasic.Library.GraphicsWindow.Width, ((Microsoft.SmallBasic.Library.Primitive)"속도 배속 : ") + (speed));
                    size = ((Microsoft.SmallBasic.Library.Primitive)10);
                    i = ((Microsoft.SmallBasic.Library.Primitive)0);
                    while (true) {
                        if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i <= last)) {
                            break;
                        }
                        Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = GetTan(((Microsoft.SmallBasic.Library.Primitive)4));
                        // Subtracting size / 2 from each coordinate centres the 10-pixel circle on
                        // the dot's x and y.
                        Microsoft.SmallBasic.Library.GraphicsWindow.FillEllipse(GetTan(((Microsoft.SmallBasic.Library.Primitive)0)) - (size / ((Microsoft.SmallBasic.Library.Primitive)2)), GetTan(((Microsoft.SmallBasic.Library.Primitive)1)) - (size / ((Microsoft.SmallBasic.Library.Primitive)2)), size, size);
                        i = i + ((Microsoft.SmallBasic.Library.Primitive)1);
                    }
                }
                // Advances the displayed clock by one step per simulation step, rolling 60 steps
                // into one second.
                miliseconds = miliseconds + ((Microsoft.SmallBasic.Library.Primitive)1);
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(miliseconds >= ((Microsoft.SmallBasic.Library.Primitive)60))) {
                    seconds = seconds + ((Microsoft.SmallBasic.Library.Primitive)1);
                    miliseconds = ((Microsoft.SmallBasic.Library.Primitive)0);
                }
                // Pulse: on the step where pulsetick is already 14, it resets to 0 and speed jumps
                // to 2.
                if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(pulsetick < ((Microsoft.SmallBasic.Library.Primitive)14))) {
                    pulsetick = pulsetick + ((Microsoft.SmallBasic.Library.Primitive)1);
                } else {
                    pulsetick = ((Microsoft.SmallBasic.Library.Primitive)0);
                    speed = ((Microsoft.SmallBasic.Library.Primitive)2);
                }
                // Applies speed = speed * 14 / 15 each step. After a pulse, 2 becomes about 1.867,
                // then about 1.742, decaying until the next pulse 15 steps later.
                speed = speed + ((-speed) / ((Microsoft.SmallBasic.Library.Primitive)15));
                // Recomputed here because this block runs on every step, while the earlier count
                // ran only on redraw steps.
                last = Microsoft.SmallBasic.Library.Array.GetItemCount(tan) - ((Microsoft.SmallBasic.Library.Primitive)1);
                i = ((Microsoft.SmallBasic.Library.Primitive)0);
                // Moves each dot by velocity times speed, then checks it against the window
                // bounds. With speed 2 and an x velocity of -5, x falls by 10.
                while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i <= last)) {
                    SetTan(((Microsoft.SmallBasic.Library.Primitive)0), GetTan(((Microsoft.SmallBasic.Library.Primitive)0)) + (GetTan(((Microsoft.SmallBasic.Library.Primitive)2)) * speed));
                    SetTan(((Microsoft.SmallBasic.Library.Primitive)1), GetTan(((Microsoft.SmallBasic.Library.Primitive)1)) + (GetTan(((Microsoft.SmallBasic.Library.Primitive)3)) * speed));
                    // A dot counts as off-screen when x is below 0 or above 854, or y is below 0
                    // or above 480; the edges themselves are still inside.
                    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(
                            Microsoft.SmallBasic.Library.Primitive.op_Or(
                                Microsoft.SmallBasic.Library.Primitive.op_Or(
                                    Microsoft.SmallBasic.Library.Primitive.op_Or(
                                        GetTan(((Microsoft.SmallBasic.Library.Primitive)0)) < ((Microsoft.SmallBasic.Library.Primitive)0),
                                        GetTan(((Microsoft.SmallBasic.Library.Primitive)0)) > ((Microsoft.SmallBasic.Library.Primitive)854)),
                                    GetTan(((Microsoft.SmallBasic.Library.Primitive)1)) < ((Microsoft.SmallBasic.Library.Primitive)0)),
                                GetTan(((Microsoft.SmallBasic.Library.Primitive)1)) > ((Microsoft.SmallBasic.Library.Primitive)480)))) {
                        // MouseX and MouseY are desktop coordinates, so subtracting the window's
                        // Left and Top places the respawn roughly under the cursor inside the
                        // window.
                        SetTan(((Microsoft.SmallBasic.Library.Primitive)0), ((Microsoft.SmallBasic.Library.Mouse.MouseX) - (Microsoft.SmallBasic.Library.GraphicsWindow.Left)));
                        SetTan(((Microsoft.SmallBasic.Library.Primitive)1), ((Microsoft.SmallBasic.Library.Mouse.MouseY) - (Microsoft.SmallBasic.Library.GraphicsWindow.Top)));
                        SetTan(((Microsoft.SmallBasic.Library.Primitive)2), (-randomspeed) + Microsoft.SmallBasic.Library.Math.GetRandomNumber(randomspeed * ((Microsoft.SmallBasic.Library.Primitive)2)));
                        SetTan(((Microsoft.SmallBasic.Library.Primitive)3), (-randomspeed) + Microsoft.SmallBasic.Library.Math.GetRandomNumber(randomspeed * ((Microsoft.SmallBasic.Library.Primitive)2)));
                        // Gives the respawned dot a new random hex color, which is stored in field
                        // 4 on the next line.
                        PickRandomColor();
                        SetTan(((Microsoft.SmallBasic.Library.Primitive)4), c);
                    }
                    i = i + ((Microsoft.SmallBasic.Library.Primitive)1);
                }
            }
        }
        Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
    }
}
