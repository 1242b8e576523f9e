package gen;

public class Gen {
    int made;
}
