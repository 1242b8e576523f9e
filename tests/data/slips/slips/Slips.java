package slips;

import java.util.ArrayList;
import java.util.List;

import jarchitect.cqlinq.CQLinqConstraint;
import jarchitect.cqlinq.CQLinqConstraints;

@CQLinqConstraints({ @CQLinqConstraint(query = "first"), @CQLinqConstraint(query = "second") })
public class Slips {
    private long count;
    private byte flags;
    private boolean openNow;
    private static long total;
    @CQLinqConstraint(query = "on a field")
    private List<Payload> items = new ArrayList<Payload>();

    public long getCount() {
        return count;
    }

    public void setCount(long count) {
        this.count = count;
    }

    public boolean isOpenNow() {
        return openNow;
    }

    @CQLinqConstraint(query = "on a method")
    public int deep(int a, int b) {
        int r = 0;
        if (a > 0) {
            if (b > 0) {
                r = 1;
            }
            r++;
        }
        if (b > a) {
            r--;
        }
        return r;
    }

    public int twin(int a, int b) {
        int r = 0;
        if (a > 0) {
            if (b > 0) {
                r = 1;
            }
            r++;
        }
        if (b > a) {
            r--;
        }
        return r;
    }

    // The loop's test jumps back to a label already visited.
    public int loop(int n) {
        int i = 0;
        do {
            i++;
        } while (i < n);
        if (n > 0) {
            i--;
        }
        return i;
    }

    public Object anonymous() {
        return new Object() {
        };
    }
}

// Named only as a type argument.
class Payload {
}
