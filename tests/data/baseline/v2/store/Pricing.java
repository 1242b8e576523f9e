package store;

import jarchitect.cqlinq.CQLinqConstraint;

// discount is simpler than in v1: the critical rule no longer matches it.
@CQLinqConstraint(isCriticalRule = true, query = "// <Name>Avoid complex methods</Name>\nwarnif count > 0\nfrom m in JustMyCode.Methods where m.CyclomaticComplexity > 3\nselect new { m, m.CyclomaticComplexity, Debt = 20.ToMinutes(), Severity = Severity.Critical }")
public class Pricing {
    public int discount(int amount, boolean member, boolean sale) {
        int percent = member ? 5 : 0;
        return amount * percent / 100;
    }

    public int total(int price, int count) {
        return price * count;
    }
}
