package jarchitect.cqlinq;

// The container that holds several rule annotations on one element.
public @interface CQLinqConstraints {
    CQLinqConstraint[] value();
}
