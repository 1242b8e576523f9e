package checkers;

import java.util.List;

/** Imports a class that it never uses. */
public class Tidy {
    public int size() {
        return 0;
    }
}
