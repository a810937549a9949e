/*
 * Checks the unit classes: conversions between units, formatting and parsing with unit tags, bound
 * checks with optional rounding, the running averages and the linear least-squares fit. Each
 * expected value follows by hand from the inputs, as traced below.
 */
using Torvomex.Library;
using Xunit;

public class LibrarySITests
{
	[Fact]
	public void QuantitiesConvertFormatAndCheckAgainstBounds()
	{
		// 2 bar is about 29.0075 psi, checked to six places.
		Assert.Equal(29.00752354, new Pressure(2, Pressure.Units.bar).GetValueAs(Pressure.Units.psi), 6);
		Assert.Equal(1.5, new Time(90, Time.Units.Minutes).GetValueAs(Time.Units.Hours), 9);
		// 1 cc per 10 s is 360 cc, or 0.36 L, per hour; dividing by 3.6 leaves 0.1.
		Assert.Equal(0.1, new Flow(1, 0, Flow.Units.ccper10s).GetValueAs(Flow.Units.LperHr, 0) / 3.6, 9);
		// 10 mm3 a stroke at 1000 strokes/min is 10 cc/min, 0.6 L/hr, 25 cc per 2500 strokes
		Delivery d = new Delivery(10, 1000, Delivery.Units.mm3perst);
		// 10 mm³ × 1000 strokes = 10000 mm³ = 10 cc a minute, × 60 = 600 cc or 0.6 L an hour; 500
		// strokes × 10 mm³ = 5 cc.
		Assert.Equal(0.6, d.GetValueAs(Delivery.Units.LperHr, 1000), 9);
		Assert.Equal(5.0, d.GetValueAs(Delivery.Units.ccper500, 1000), 9);
		Assert.Equal(250.0, new Current(0.25, Current.Units.Amps).GetValueAs(Current.Units.milliAmps), 9);
		Assert.Equal(1500.0, new Resistance(1.5, Resistance.Units.kiloohms).GetValueAs(Resistance.Units.ohms), 9);

		// 1 bar is about 14.5 psi, shown to one decimal in the current culture and followed by a
		// space and the translated unit tag.
		Assert.Equal(14.5.ToString("F1") + " " + Localise.Translate("@psi"), new Pressure(1, Pressure.Units.bar).ToStringAs(Pressure.Units.psi));
		Assert.Equal("2 @Secs", SIGeneric.ToStringTagId(new Time(2, Time.Units.Seconds)));
		Assert.Equal(new Time(2, Time.Units.Seconds), SIGeneric.ParseType("2 Seconds", new Time()));

		// The upper bound comes first, so the range is 1 to 2 bar.
		SIBounds<Pressure> b = new SIBounds<Pressure>(new Pressure(2, Pressure.Units.bar), new Pressure(1, Pressure.Units.bar));
		Assert.True(b.InRange(new Pressure(1500, Pressure.Units.mbar)));
		Assert.False(b.InRange(new Pressure(2500, Pressure.Units.mbar)));
		// 2.004 bar rounded to 2 places is 2.00, which is inside the upper bound.
		Assert.True(b.InRange(new Pressure(2.004, Pressure.Units.bar), 2));
		SIBounds<Delivery> db = new SIBounds<Delivery>(new Delivery(12, 1000, Delivery.Units.mm3perst), new Delivery(8, 1000, Delivery.Units.mm3perst));
		// 10 mm³ a stroke lies within 8..12 at the same stroke rate, checked to 1 place.
		Assert.True(db.InRange(d, 1));
	}

	[Fact]
	public void AveragesFollowTheirSeries()
	{
		RollingAvg roll = new RollingAvg(3);
		BlockAvg block = new BlockAvg(2);
		PairAvg pair = new PairAvg();
		StdDevAvg sd = new StdDevAvg(4);
		foreach (double v in new double[] { 2, 4, 8, 6 })
		{
			roll.Insert(v); block.Insert(v); pair.Insert(v); sd.Insert(v);
		}
		// From 2, 4, 8, 6: rolling over 3 gives (4 + 8 + 6) / 3 = 6; blocks of 2 give the latest
		// block, (8 + 6) / 2 = 7; the pair averages the last two, 7. Deviations from the mean 5
		// square to 9 + 1 + 9 + 1 = 20, and 20 / 4 = 5, so the deviation is √5.
		Assert.Equal(6.0, roll.Value, 9);
		Assert.Equal(7.0, block.Value, 9);
		Assert.Equal(7.0, pair.Value, 9);
		Assert.Equal(System.Math.Sqrt(5.0), sd.Value, 9);

		RollingAvg<Pressure> proll = new RollingAvg<Pressure>(2);
		proll.Insert(new Pressure(1, Pressure.Units.bar));
		proll.Insert(new Pressure(3000, Pressure.Units.mbar));
		// 1 bar and 3000 mbar average to 2 bar.
		Assert.Equal(2.0, proll.Value.GetValueAs(Pressure.Units.bar), 9);
		BulkAvg<double> bulk = new BulkAvg<double>();
		foreach (double v in new double[] { 1, 2, 3, 6 })
			bulk.Insert(v);
		// (1 + 2 + 3 + 6) / 4 = 3.
		Assert.Equal(3.0, bulk.Value, 9);

		LSQfitLinear fit = new LSQfitLinear();
		fit.Add(new double[] { 0, 1, 2, 3 }, new double[] { 1, 3, 5, 7 });
		// The points lie exactly on y = 2x + 1, so the slope uncertainty is 0 and Xfrom(5) inverts
		// to (5 − 1) / 2 = 2.
		Assert.Equal(2.0, fit.Slope, 9);
		Assert.Equal(1.0, fit.Offset, 9);
		Assert.Equal(2.0, fit.Xfrom(5), 9);
		Assert.Equal(0.0, fit.SlopeUncertainty, 9);
		// through the origin: Σxy/Σx²
		fit.ZeroOffset = true;
		// Σxy = 0 + 3 + 10 + 21 = 34 and Σx² = 0 + 1 + 4 + 9 = 14.
		Assert.Equal(34.0 / 14.0, fit.Slope, 9);
		Assert.Equal(0.0, fit.Offset, 9);
	}
}
