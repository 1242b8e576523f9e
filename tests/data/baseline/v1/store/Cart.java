package store;

import jarchitect.cqlinq.CQLinqConstraint;
import java.util.function.IntUnaryOperator;

// The quality gate fails: the application has more than 14 methods (lambda$add$0 included).
@CQLinqConstraint(query = "// <Name>Methods in the application</Name>\n// <QualityGate>methods</QualityGate>\nfailif value > 14\nwarnif value > 12\nApplication.Methods.Count()")
public class Cart {
    private int items;

    public void add(int count) {
        IntUnaryOperator plus = value -> value + count;
        items = plus.applyAsInt(items);
    }
}
