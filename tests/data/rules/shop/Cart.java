package shop;

import jarchitect.cqlinq.CQLinqConstraint;

// The rule matches nothing: no type has that many methods.
@CQLinqConstraint(query = "// <Name>Avoid huge types</Name>\nwarnif count > 0\nfrom t in JustMyCode.Types where t.NbMethods > 50 select t")
public class Cart {
    private int items;

    public void add() {
        items++;
    }

    public int size() {
        return items;
    }
}
