package shelf;

public class Shelf {
    sample.Shape shape;
}
