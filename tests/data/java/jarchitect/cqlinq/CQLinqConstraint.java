package jarchitect.cqlinq;

// The rule annotation that the analysis turns into a code rule.
public @interface CQLinqConstraint {
    String name() default "Custom Query";
    String query();
    boolean active() default true;
    boolean displayListInReport() default true;
    boolean displayStatInReport() default true;
    boolean isCriticalRule() default false;
}
