package calc;

public class Calc {
    sample.Shape shape;
}
