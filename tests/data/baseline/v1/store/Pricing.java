package store;

import jarchitect.cqlinq.CQLinqConstraint;

// The critical rule matches discount here, whose cyclomatic complexity is over 3.
@CQLinqConstraint(isCriticalRule = true, query = "// <Name>Avoid complex methods</Name>\nwarnif count > 0\nfrom m in JustMyCode.Methods where m.CyclomaticComplexity > 3\nselect new { m, m.CyclomaticComplexity, Debt = 20.ToMinutes(), Severity = Severity.Critical }")
public class Pricing {
    public int discount(int amount, boolean member, boolean sale) {
        int percent = 0;
        if (member) {
            percent += 5;
        }
        if (sale) {
            percent += 10;
        }
        if (amount > 100) {
            percent += 2;
        }
        return amount * percent / 100;
    }

    public int total(int price, int count) {
        return price * count;
    }
}
