package shop;

import jarchitect.cqlinq.CQLinqConstraint;

// The quality gate fails: the application has more than 5 methods.
@CQLinqConstraint(query = "// <Name>Methods in the application</Name>\n// <QualityGate>methods</QualityGate>\nfailif value > 5\nwarnif value > 3\nApplication.Methods.Count()")
public class Catalog {
    public String name() {
        return "catalog";
    }
}
