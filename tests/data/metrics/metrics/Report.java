package metrics;

import jarchitect.cqlinq.CQLinqConstraint;

@CQLinqConstraint(name = "Total complexity", query = "// <Name>Total complexity</Name>\n// <TrendMetric>CC</TrendMetric>\nApplication.Methods.Sum(m => m.CyclomaticComplexity)")
public class Report {
    @Deprecated
    public int width;

    public String print(Counter counter) {
        return "count: " + counter.get();
    }
}
