package store;

import jarchitect.cqlinq.CQLinqConstraint;
import java.util.function.IntUnaryOperator;

// The quality gate warns: 14 methods. ship is new and complex, and its lambda comes first, so
// that of add is lambda$add$1 here.
@CQLinqConstraint(query = "// <Name>Methods in the application</Name>\n// <QualityGate>methods</QualityGate>\nfailif value > 14\nwarnif value > 12\nApplication.Methods.Count()")
public class Cart {
    private int items;

    public int ship(int weight, boolean express, boolean abroad) {
        IntUnaryOperator twice = value -> value * 2;
        int cost = 5;
        if (express) {
            cost = twice.applyAsInt(cost);
        }
        if (abroad) {
            cost += 10;
        }
        if (weight > 20) {
            cost += 3;
        }
        return cost;
    }

    public void add(int count) {
        IntUnaryOperator plus = value -> value + count;
        items = plus.applyAsInt(items);
    }
}
