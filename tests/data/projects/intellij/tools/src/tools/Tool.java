package tools;

public class Tool {
    sample.Shape shape;
}
