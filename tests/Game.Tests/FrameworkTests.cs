/*
 * Unit tests for the shared framework's pieces, each test building its own small inputs: Dbase's
 * typed queries, its JSON text and FastJson binary forms, the fixed-point Float, a TimerGenerator
 * driven by a fake clock, DataObject and Container syncing through a bare data domain, LogManager
 * formatting, reply error checks and TimeUtil conversions. Global registries are touched in two
 * places: the sync routine registered under key 0 is removed in a finally block, and LogManager is
 * bound to a list that collects its output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Swift;
using Swift.Lib;
using Swift.Server;
using Swift.TimerUtil;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void DbaseQueriesConvertOrGiveTheDefault()
    {
        // Values of mixed kinds, so each query's conversion is exercised: a raw Dictionary must
        // read back as a Dbase, a list mixes long, string and null, and "dbs" is an object array
        // of Dbases.
        var db = new Dbase()
        {
            { "n", "12" }, { "word", "abc" }, { "i", 5 }, { "d", 2.5 }, { "f", Float.New("1.5") },
            { "sub", new Dictionary<string, object> { { "x", 1 } } },
            { "arr", new List<object> { 1L, "2", null } },
            { "dbs", new object[] { new Dbase("k", 1), new Dbase("k", 2) } },
        };

        Assert.Equal(0, db.QueryInt("missing"));
        Assert.Null(db.QueryString("missing"));
        Assert.Null(db.QueryDbase("missing"));
        Assert.Null(db.QueryDbaseList("missing"));
        Assert.False(db.QueryBoolean("missing"));

        Assert.Equal(12, db.QueryInt("n"));
        // "abc" is not a number and "sub" is a dictionary: QueryInt gives 0 for both rather than
        // throwing.
        Assert.Equal(0, db.QueryInt("word"));
        Assert.Equal(0, db.QueryInt("sub"));
        Assert.Equal(5L, db.QueryLong("i"));
        Assert.Equal("5", db.QueryString("i"));
        Assert.Equal(2.5f, db.QueryFloat("d"));
        Assert.Equal(1.5f, db.QueryFloat("f"));
        Assert.Equal(1, db.QueryDbase("sub").QueryInt("x"));
        // Each element converts on its own: 1L to 1, "2" parsed to 2, null to 0, giving {1, 2, 0}.
        Assert.Equal(new[] { 1, 2, 0 }, db.QueryArray<int>("arr"));
        Assert.Equal(new List<int> { 1, 2, 0 }, db.QueryIntList("arr"));
        Assert.Equal(2, db.QueryDbaseList("dbs")[1].QueryInt("k"));
        Assert.Equal(2, db.QueryDbaseArray("dbs").Length);
    }

    [Fact]
    public void DbaseJsonTextRoundTrip()
    {
        var db = new Dbase();
        // 12345678901 is beyond int range, so it must survive as a long; the escaped quote in "s"
        // and the null in "z" test the reader's edge cases.
        db.ImportJson("{\"a\":1,\"big\":12345678901,\"b\":{\"c\":[1,2]},\"s\":\"x\\\"y\",\"t\":true,\"z\":null}");

        Assert.Equal(new List<int> { 1, 2 }, db.QueryDbase("b").QueryIntList("c"));
        Assert.Equal(12345678901L, db.QueryLong("big"));

        var again = new Dbase();
        // The text written by ToString is parsed and written again; equal strings show the
        // writer's output is stable through a parse.
        again.ImportJson(db.ToString());
        Assert.Equal(db.ToString(), again.ToString());
        Assert.Equal("x\"y", again.QueryString("s"));
        Assert.True(again.ContainsKey("z"));
    }

    [Fact]
    public void FastJsonRoundTripsNestedValues()
    {
        // "name", "again" and a list member share one string value, and distId is a ushort that
        // must come back as ushort, not widened.
        var db = new Dbase()
        {
            { "long", 1L << 40 }, { "yes", true }, { "none", null }, { "distId", (ushort)7 },
            { "ints", new[] { 1, 2, 3 } }, { "name", "same" }, { "again", "same" },
            { "list", new List<Dbase> { new Dbase("name", "same"), new Dbase("f", 0.25) } },
        };

        // The last argument is the buffer limit: 1024 is enough here, while 10 gives null at the
        // end of the test instead of an exception.
        byte[] bytes = FastJson.BinarySerialize(db, true, 1024);
        Assert.True(FastJson.IsFastJson(bytes));
        var back = FastJson.BinaryDeserialize<Dbase>(bytes);

        Assert.Equal(1L << 40, back["long"]);
        Assert.Equal(true, back["yes"]);
        Assert.True(back.ContainsKey("none") && back["none"] == null);
        Assert.Equal((ushort)7, back["distId"]);
        Assert.Equal(new[] { 1, 2, 3 }, back.QueryArray<int>("ints"));
        Assert.Equal("same", back.QueryString("again"));
        Assert.Equal("same", back.QueryList<Dbase>("list")[0].QueryString("name"));
        Assert.Equal(0.25f, back.QueryDbaseList("list")[1].QueryFloat("f"));
        Assert.Null(FastJson.BinarySerialize(db, true, 10));

        // config bytes: either form gives the same Dbase
        byte[] text = Encoding.UTF8.GetBytes("{\"long\":1099511627776,\"ints\":[1,2,3]}");
        Assert.False(FastJson.IsFastJson(text));
        var fromText = SerializeUtil.BinaryDeserialize<Dbase>(text);
        var fromBinary = SerializeUtil.BinaryDeserialize<Dbase>(bytes);
        Assert.Equal(fromBinary.QueryLong("long"), fromText.QueryLong("long"));
        Assert.Equal(fromBinary.QueryArray<int>("ints"), fromText.QueryArray<int>("ints"));
    }

    [Fact]
    public void FloatArithmeticIsExactFixedPoint()
    {
        Float a = Float.New("1.5");
        Float b = Float.New(2);

        // Worked values: 1.5×2 = 3, 1.5/2 = 0.75, 1.5−2 = −0.5, and 0.1+0.2 prints exactly 0.3.
        Assert.Equal("3", (a * b).ToString());
        Assert.Equal("0.75", (a / b).ToString());
        Assert.Equal("-0.5", (a - b).ToString());
        Assert.Equal("3.5", (a + b).ToString());
        Assert.Equal("0.3", (Float.New(0.1) + Float.New(0.2)).ToString());
        // Lerp from 1.5 to 2 at inverse_1_2 gives 1.5 + 0.5×0.5 = 1.75, so that constant acts as
        // one half.
        Assert.Equal("1.75", Float.Lerp(a, b, Float.inverse_1_2).ToString());
        Assert.Equal("1.5", Float.Sqrt(Float.New(2.25)).ToString());
        // An empty string parses as zero rather than failing.
        Assert.Equal("0", Float.New("").ToString());
        // Sine and cosine are compared to Math to four decimals; −2.5 checks a negative angle.
        Assert.Equal(1.0, (double)Float.Sin(Float.New(Math.PI / 2), 5), 4);
        Assert.Equal(-1.0, (double)Float.Cos(Float.New(Math.PI), 5), 4);
        Assert.Equal(Math.Sin(-2.5), (double)Float.Sin(Float.New(-2.5), 5), 4);
    }

    [Fact]
    public void TimersFireWhenDueRepeatAndStopWhenDeleted()
    {
        long now = 0;
        // The clock is a lambda over the local now, so the test moves time just by assigning it.
        var timers = new TimerGenerator(() => now);
        var fired = new List<string>();
        // "once" is due at 100 and does not repeat; "every" is due at 50 and repeats every 50.
        int once = timers.SetTimer("once", 100, 0, s => fired.Add((string)s), "once");
        int every = timers.SetTimer("every", 50, 50, s => fired.Add((string)s), "every");
        int gone = timers.SetTimer("gone", 100, 0, s => fired.Add((string)s), "gone");
        // Deleted before it was due, so it never fires.
        timers.DeleteTimer(gone);

        // At 99 only "every" (due 50) has come due; "once" waits for 100.
        now = 99;
        timers.Schedule();
        Assert.Equal(new[] { "every" }, fired);

        now = 150;
        timers.Schedule();
        // A second Schedule at the same time adds nothing, so a repeating timer fires once per
        // time it comes due, not again for the same moment.
        timers.Schedule();
        Assert.Equal(new[] { "every", "once", "every" }, fired);
        Assert.True(once > 0 && every > 0);

        // a callback deleting another due timer stops it
        int second = 0;
        timers.DeleteTimer(every);
        // Both timers are due at once; "first" was set earlier, runs first and deletes "second"
        // within the same Schedule pass.
        timers.SetTimer("first", 0, 0, s => timers.DeleteTimer(second), null);
        second = timers.SetTimer("second", 0, 0, s => fired.Add("second"), null);
        timers.Schedule();
        Assert.DoesNotContain("second", fired);
    }

    /// <summary>
    /// Export gives null and Refresh does nothing, so only the base class's dirty tracking is
    /// exercised.
    /// </summary>
    private class TestDomain : DataDomain
    {
        public TestDomain() : base("guid", null) { }
        public override Dbase ExportToDbase() { return null; }
        public override void Refresh(Dbase db) { }
    }

    /// <summary>
    /// The factory builds a plain Entity for each key; RefreshKey's "testP" shows up as rKey in
    /// GetRefreshDb.
    /// </summary>
    private class TestContainer : Container
    {
        public TestContainer(IDataDomain domain, Dbase db)
            : base(domain, (c, index, edb, dirty) => new Entity(c, index, edb, dirty), db) { }
        public override string RefreshKey => "testP";
    }

    [Fact]
    public void DataObjectSetNotifiesListenersAndFlushSyncsDirtyFields()
    {
        var domain = new TestDomain();
        var profile = new DataObject(domain, null, new Dbase("gem", 1), false);
        var changes = new List<string>();
        Action<object, object> onGem = (o, n) => changes.Add(o + ">" + n);
        profile.AddListener("gem", onGem);
        var synced = new List<string>();
        // The routine gets the dirty keys and the object's full data, so one string records both.
        IDirtyObject.RegisterSyncRoutine(0, "FrameworkTests", (d, db, dirty) =>
            synced.Add(string.Join(",", dirty.Keys) + "=" + db.QueryInt("gem")));
        try
        {
            // The listener hears both Set and Refresh as old>new: 1>2, then 2>3; "money" has no
            // listener.
            profile.Set("gem", 2);
            profile.Refresh(new Dbase() { { "gem", 3 }, { "money", 9 } });
            Assert.Equal(new[] { "1>2", "2>3" }, changes);
            Assert.Equal(9, profile.Get<int>("money"));

            // One sync lists both dirty fields with gem at 3; the second flush sends nothing
            // because the dirty set was cleared.
            domain.FlushDirtyObject();
            domain.FlushDirtyObject();
            Assert.Equal(new[] { "gem,money=3" }, synced);

            profile.RemoveListener("gem", onGem);
            // With the listener removed, the value still changes but no change is recorded.
            profile.Set("gem", 4);
            Assert.Equal(2, changes.Count);
            Assert.Equal(4, profile.GetReadOnlyDbase().QueryInt("gem"));
        }
        finally
        {
            IDirtyObject.UnregisterSyncRoutine(0, "FrameworkTests");
        }
    }

    [Fact]
    public void ContainerRefreshCreatesUpdatesAndRemovesEntities()
    {
        var domain = new TestDomain();
        var container = new TestContainer(domain, new Dbase() { { "t1", new Dbase("id", 1) } });

        // Refresh merges into an existing entity: t1 keeps id 1 and gains lvl 5, while t2 is
        // created with its key as Index and the domain as owner.
        container.Refresh(new Dbase() { { "t1", new Dbase("lvl", 5) }, { "t2", new Dbase("id", 2) } });
        Assert.Equal(2, container.Count);
        Assert.Equal(1, container.Query("t1").Get<int>("id"));
        Assert.Equal(5, container.Query("t1").Get<int>("lvl"));
        Assert.Equal("t2", container.Query("t2").Index);
        Assert.Same(domain, container.Query("t2").GetOwner<TestDomain>());

        // A null value removes that key's entity; querying a null key gives null.
        container.Refresh(new Dbase() { { "t1", null } });
        Assert.Null(container.Query("t1"));
        Assert.Null(container.Query(null));
        // The refresh data wraps the remaining entities under "rInfo" next to the container's
        // "rKey".
        var refresh = container.GetRefreshDb();
        Assert.Equal("testP", refresh.QueryString("rKey"));
        Assert.Equal(2, refresh.QueryDbase("rInfo").QueryDbase("t2").QueryInt("id"));
    }

    /// <summary>
    /// Collects every level as text; an exception contributes only its message.
    /// </summary>
    private class ListAppend : ILogAppend
    {
        public List<string> Lines = new List<string>();
        public void LogDebug(object log) { Lines.Add(log.ToString()); }
        public void LogInfo(object log) { Lines.Add(log.ToString()); }
        public void LogWarning(object log) { Lines.Add(log.ToString()); }
        public void LogException(Exception log) { Lines.Add(log.Message); }
        public void LogError(object log) { Lines.Add(log.ToString()); }
    }

    [Fact]
    public void LogManagerFormatsAndNeverThrowsOnBadFormats()
    {
        var append = new ListAppend();
        LogManager.Instance.BindAppend(append);

        // Worked cases: "{0}:{1}" is filled normally; "{}" is not a valid item, so the argument is
        // appended after a space; an empty argument array leaves the placeholders as written;
        // "{raw}" with no arguments is kept as is.
        LogManager.Instance.Debug("server {0}:{1}", "127.0.0.1", 5821);
        LogManager.Instance.Debug("post asyn msg failed, reqId: {}", 3001);
        LogManager.Instance.Debug("start login game server {0}:{1}", new object[0]);
        LogManager.Instance.Info("{raw}");

        Assert.Equal(new[] { "server 127.0.0.1:5821", "post asyn msg failed, reqId: {} 3001",
            "start login game server {0}:{1}", "{raw}" }, append.Lines);
    }

    [Fact]
    public void RepliesSucceedOnErrTypeZeroOrAlreadyDone()
    {
        var ok = new Dbase();
        var done = new Dbase("errType", ErrType.COMMAND_HAS_DONE_SUCC);
        var failed = new Dbase() { { "errType", ErrType.COMMON_ERR }, { "errDesc", "no money" } };

        // No errType counts as success; COMMAND_HAS_DONE_SUCC passes only IsSuccessAll, not
        // IsSuccess.
        Assert.True(RpcResponseUtil.IsSuccess(ok) && RpcResponseUtil.IsSuccessAll(ok));
        Assert.True(RpcResponseUtil.IsSuccessAll(done) && !RpcResponseUtil.IsSuccess(done));
        Assert.False(RpcResponseUtil.IsSuccessAll(failed));
        Assert.Equal("no money", RpcResponseUtil.Desc(failed));
    }

    [Fact]
    public void TimeUtilTimestampsAreMillisecondsBothWays()
    {
        long t = TimeUtil.GetTime();
        Assert.Equal(t, TimeUtil.GetTime(TimeUtil.GetDateTime(t)));

        // The zone is an offset in milliseconds: 8 h = 28,800,000 ms. Midnight 1 Jan 2017 in that
        // zone is 1483228800000 − 28800000 = 1483200000000.
        long zone = 8 * 3600 * 1000;
        long ref0 = TimeUtil.GetTime("20170101000000", zone, "yyyyMMddHHmmss");
        Assert.Equal(1483200000000L, ref0);
        // With the same zone, the timestamp converts back to the local wall time, midnight.
        Assert.Equal(new DateTime(2017, 1, 1), TimeUtil.GetDateTime(ref0, zone));
        // 86399999 ms after midnight is the day's last millisecond; 86400000 is the next day's
        // start.
        Assert.True(TimeUtil.IsSameDay(ref0, ref0 + 86399999, zone));
        Assert.False(TimeUtil.IsSameDay(ref0, ref0 + 86400000, zone));
        // 23:00 and 01:00 the next day are two hours apart but count as one day, so days are
        // counted by date, not by 24-hour spans.
        Assert.Equal(1, TimeUtil.DaysBetweenTwoDateTime(new DateTime(2020, 1, 1, 23, 0, 0), new DateTime(2020, 1, 2, 1, 0, 0)));
    }
}
